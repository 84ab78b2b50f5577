/*
 * Describes a conversion rule either as a fixed permission value or as a function of content data,
 * with optional functions for converting data and building a pick list. StatusToAllowed evaluates
 * a rule against a template and returns a ConversionAllowed. The copy constructor copies the value
 * and all three functions, but not UseLog.
 */
namespace MILATOR.Wordwall.Core.Conversion
{
	using System;
	using System.Collections.Generic;
	using ContentDatas;
	using Games;
	using Templates;
	using Templates.Conversion;

	internal class ConversionStatus
	{
		public ConversionStatus(ConversionStatus status)
		{
			Allowed = status.Allowed;
			AllowedFunction = status.AllowedFunction;
			DataConvertFunction = status.DataConvertFunction;
			PickListFunction = status.PickListFunction;
		}

		/// <summary>
		/// Allowed stays at the enum's default here, because StatusToAllowed uses AllowedFunction
		/// instead whenever it is set.
		/// </summary>
		public ConversionStatus(Func<ContentData, ConversionAllowedEnum> allowedFunc, Func<ContentData, int?, ContentData> dataConvertFunc, Func<Template, IEnumerable<string>> pickListFunc)
		{
			AllowedFunction = allowedFunc;
			DataConvertFunction = dataConvertFunc;
			PickListFunction = pickListFunc;
		}

		public ConversionStatus(ConversionAllowedEnum allowed, Func<ContentData, int?, ContentData> dataConvertFunc, Func<Template, IEnumerable<string>> pickListFunc)
		{
			Allowed = allowed;
			DataConvertFunction = dataConvertFunc;
			PickListFunction = pickListFunc;
		}

		private ConversionStatus(ConversionAllowedEnum allowed)
		{
			Allowed = allowed;
		}

		public bool UseLog { get; set; }

		#region Public Properties

		public ConversionAllowedEnum Allowed { get; set; }
		public Func<Template, IEnumerable<string>> PickListFunction { get; set; }
		public Func<ContentData, ConversionAllowedEnum> AllowedFunction { get; set; }
		public Func<ContentData, int?, ContentData> DataConvertFunction { get; set; }
		#endregion

		/// <summary>
		/// The template must be non-null whenever either function is set, since it and its
		/// ContentData are passed in; a missing PickListFunction yields a null pick list.
		/// </summary>
		protected internal static ConversionAllowed StatusToAllowed(ConversionStatus status, Template template, WordwallGame game)
		{
			// get picklist
			var pickList = status.PickListFunction != null ? status.PickListFunction(template) : null;

			// get allowed
			var allowedEnum = status.AllowedFunction != null ? status.AllowedFunction(template.ContentData) : status.Allowed;

			var allowed = new ConversionAllowed(allowedEnum, pickList);

			return allowed;
		}

		#region Conversion Table

		/// <summary>
		/// No functions are set, so StatusToAllowed maps this entry to NotAllowed with a null pick
		/// list.
		/// </summary>
		public static readonly ConversionStatus NotAllowed = new ConversionStatus(ConversionAllowedEnum.NotAllowed);

		#endregion
	}
}
