using System.Collections.Generic;
using System.Windows;
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.View.Edit.Document.Shared
{
	/// <summary>
	/// A class used to bind to the combo box in the options dialog box when setting the category mode (=not the same as the game settings mode)
	/// </summary>
	class ClassModeOption : DependencyObject
	{
		#region Public Properties

		/// <summary>
		/// Gets or sets the short name to appear in the combo list
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the longer description to appear in the combo list
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the mode corresponding to this option
		/// </summary>
		public NameModeEnum Mode { get; set; }

		/// <summary>
		/// Gets or sets whether this option is enabled in the combo list.
		/// </summary>
		public bool IsEnabled
		{
			// IsEnabled is a dependency property so that a change after the list is built reaches
			// the combo box binding; the other properties are plain and are not expected to
			// change.
			get { return (bool)GetValue(IsEnabledProperty); }
			set { SetValue(IsEnabledProperty, value); }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Create a list of ClassModeOption to bind to the combo box
		/// </summary>
		/// <returns>The list of ClassModeOptions set up appropriately for the current version of WordwallWordpad</returns>
		public static List<ClassModeOption> CreateList()
		{
			// The list order sets the order in the combo box: Anon, Text, then Pick.
			return new List<ClassModeOption>
				{
					new ClassModeOption()
						{
							// Anon and Text are always enabled; only Pick depends on the class
							// manager.
							Mode = NameModeEnum.Anon, 
							Name = Resources.WordpadNameModeAnonTitle, 
							Description = Resources.WordpadNameModeAnonBody, 
							IsEnabled = true
						},
					new ClassModeOption()
						{
							Mode = NameModeEnum.Text, 
							Name = Resources.WordpadNameModeTextTitle, 
							Description = Resources.WordpadNameModeTextBody, 
							IsEnabled = true
						},
					new ClassModeOption()
						{
							Mode = NameModeEnum.Pick, 
							Name = Resources.WordpadNameModePickTitle, 
							Description = Resources.WordpadNameModePickBody, 
							// Only enable pick names if the wordpad is the supporting version
							IsEnabled = ClassManager.IsPickNameAvailable 
						}
				};
		}

		#endregion

		#region Dependency Properties

		/// <summary>
		/// The owner type is ClassModeOption, so this property is separate from
		/// UIElement.IsEnabled.
		/// </summary>
		public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(ClassModeOption));

		#endregion
	}
}
