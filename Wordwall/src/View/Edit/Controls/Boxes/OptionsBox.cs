/*
 * Hosts property controls inside a group box, placing them in a vertically stacked, scrollable
 * panel that is built when the template is applied. Controls added before that point wait in a
 * pending list, and OnApplyTemplate moves them into the panel. Controls added afterwards go
 * straight into the panel. Add, Clear and OnApplyTemplate all lock the pending list, so their
 * steps do not interleave.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using MILATOR.Wordwall.View.Edit.Controls.Properties;
using MILATOR.Wordwall.Application;

namespace MILATOR.Wordwall.View.Edit.Controls.Boxes
{
	/// <summary>
	/// Defines the control as a group box with a title
	/// which control properties can be added.
	/// </summary>
	[TemplatePart(Name="PART_ContentPresenter", Type=typeof(ContentPresenter))]
	public class OptionsBox : GroupBox
	{
		/// <summary>
		/// Controls added while no panel exists, which OnApplyTemplate copies into the panel; also
		/// the lock object shared by Add, Clear and OnApplyTemplate.
		/// </summary>
		private List<PropertyControl> propertyControls = new List<PropertyControl>();
		private StackPanel contentPanel;
		private ContentPresenter contentPresenter;
		private ScrollViewer contentScroller;
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(OptionsBox));

		/// <summary>
		/// Constructor
		/// </summary>
		public OptionsBox() {
		}

		public string Title {
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		/// <summary>
		/// Empties the pending list and the panel's children; the Controls list is left as it is.
		/// </summary>
		public void Clear() {
			lock (propertyControls) {
				propertyControls.Clear();
				if (contentPanel != null) contentPanel.Children.Clear();
			}
		}

		/// <summary>
		/// Every control passed to Add, whether it went into the panel or into the pending list.
		/// </summary>
		private List<PropertyControl> controls = new List<PropertyControl>();


		public List<PropertyControl> Controls {
			get { return controls; }
		}

		/// <summary>
		/// Adds a property control.
		/// </summary>
		/// <param name="propertyControl"></param>
		public void Add(PropertyControl propertyControl) {
			lock (propertyControls) {
				controls.Add(propertyControl);
				// Vertical margins of neighbouring controls add up, giving 5 + 5 = 10 px between
				// them in the stack.
				propertyControl.Margin = new Thickness(10, 5, 10, 5);
				if (contentPanel != null) {
					contentPanel.Children.Add(propertyControl);
				} else {
					propertyControls.Add(propertyControl);
				}
			}
		}

		/// <summary>
		/// Creates the scrollable panel that holds the property controls.
		/// </summary>
		private void CreatePropertyViewer() {
			contentScroller = new ScrollViewer() {
				VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
				HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
			};
			contentPanel = new StackPanel() {
				Margin = new Thickness(10),
				Orientation = Orientation.Vertical,
			};
			contentScroller.Content = contentPanel;
			// Without a template presenter, the scroller becomes the box's own Content.
			if (contentPresenter == null) {
				this.Content = contentScroller;
			} else {
				contentPresenter.Content = contentScroller;
			}
		}

		/// <summary>
		/// Overridden method from control.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			contentPresenter = this.FindName("PART_ContentPresenter") as ContentPresenter;
			// Detaches the controls from an earlier panel, since an element can have only one
			// visual parent and they are re-added to the new panel below.
			if (contentPanel != null) contentPanel.Children.Clear();
			this.CreatePropertyViewer();
			lock (propertyControls) {
				// Add existing controls
				foreach (PropertyControl control in propertyControls) {
					contentPanel.Children.Add(control);
				}
			}
		}
	}
}
