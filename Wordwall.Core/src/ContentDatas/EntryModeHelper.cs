/*
 * Decides whether an entry mode can hold a renderer, a text or a set of items, and rewrites
 * content so that it fits. A text's kind comes from RendererHelper.GetRendererType and is then
 * checked with the Is*Allowed predicates. The three-argument IsCompatibleWith can also convert
 * text into integer, float or plain-text markup through WordwallXmlHelper. MakeCompatibleWith
 * walks the items of each known content-data type, checking or rewriting them against a primary
 * mode and, for paired or grouped data, a secondary mode. It stops at the first item that fails.
 */
using MILATOR.Wordwall.Core.Renderer;
using MILATOR.Wordwall.Toolbox.Xml;
using System.Collections.Generic;
using System;

namespace MILATOR.Wordwall.Core.ContentDatas
{
    public static class EntryModeHelper
    {
        public static bool ModesEverAbleToBeCompatible(EntryModeEnum mode1, EntryModeEnum mode2)

        {
            // False only when exactly one mode is numeric: Integer with Float gives true, Integer
            // with Text gives false, and Text with Image gives true.
            if (IsNumericEntry(mode1) && !IsNumericEntry(mode2) ||
                IsNumericEntry(mode2) && !IsNumericEntry(mode1)) return false;
            return true;
        }

        private static bool IsNumericEntry(EntryModeEnum mode)
        {
            return mode == EntryModeEnum.Integer || mode == EntryModeEnum.Float;
        }

        public static bool IsCompatibleWith(EntryModeEnum mode, RendererEnum renderer)
        {
            // Tally, Integer and Marks renderers all accept any mode that allows integers, and any
            // renderer not listed gives false.
            switch (renderer)
            {
                case RendererEnum.Equation :
					return IsEquationAllowed(mode);
                case RendererEnum.Tally    :
				case RendererEnum.Integer  :
				case RendererEnum.Marks    :
                    return IsIntegerAllowed(mode);
                case RendererEnum.Float    :
                    return IsFloatAllowed(mode);
                case RendererEnum.Text     :
                    return IsTextAllowed(mode);
                default                    :
                    return false;
            }
        }

        public static RendererEnum GetDefaultRenderer(EntryModeEnum mode)
        {
            // Only Equation and Integer have their own renderer; every other mode, Float included,
            // falls back to Text.
            switch (mode)
            {
	            case EntryModeEnum.Equation: 
					return RendererEnum.Equation;
				case EntryModeEnum.Integer: 
					return RendererEnum.Integer;
				default: 
					return RendererEnum.Text;
            }
        }

        public static bool IsCompatibleWith(EntryModeEnum mode, IEnumerable<Item> items)
        {
            // A null collection counts as compatible, and so does an empty one, because the loop
            // never runs.
            if (items == null) return true;
            foreach (Item item in items)
            {
                if (!IsCompatibleWith(mode, item.Text)) return false;
            }

            return true;
        }

        public static bool IsCompatibleWith(EntryModeEnum mode, string text)
        {
            RendererEnum renderer = RendererHelper.GetRendererType(text);

            // Unlike the renderer overload above, a kind not listed here gives true rather than
            // false.
            switch (renderer)
            {
                case RendererEnum.Equation: return IsEquationAllowed(mode);
                case RendererEnum.Text    : return IsTextAllowed(mode);
                case RendererEnum.Integer : return IsIntegerAllowed(mode);
                case RendererEnum.Float   : return IsFloatAllowed(mode);
                default                   : return true;
            }
        }

        public static bool IsCompatibleWith(EntryModeEnum mode, string inputText, out string modifiedText)
        {
            // modifiedText starts as the input, so a true result leaves the text unchanged unless
            // one of the conversions below ran.
            modifiedText = inputText;
			if (mode == EntryModeEnum.Equation)
			{
				modifiedText = string.Empty;
				return true; //equation cannot be defined in an xml string anyway...
			}

            bool isCompatible;

            RendererEnum renderer = RendererHelper.GetRendererType(inputText);

            switch (renderer)
            {
	            case RendererEnum.Equation:
					return IsEquationAllowed(mode);
				case RendererEnum.Text: 
					isCompatible = IsTextAllowed(mode);
					// When the mode refuses text, integer conversion is tried before float
					// conversion. Float mode also allows integers, so a Float-mode entry whose
					// text converts as an integer gets the integer form and the float step is
					// skipped.
					if (!isCompatible && IsIntegerAllowed(mode) && WordwallXmlHelper.CanConvertIntegerToWordwallXml(inputText))
					{
						modifiedText = WordwallXmlHelper.ConvertIntegerToWordwallXml(inputText);
						isCompatible = true;
					}
					if (!isCompatible && IsFloatAllowed(mode) && WordwallXmlHelper.CanConvertFloatToWordwallXml(inputText))
					{
						modifiedText = WordwallXmlHelper.ConvertFloatToWordwallXml(inputText);
						isCompatible = true;
					}
					return isCompatible;
				case RendererEnum.Integer: 
					isCompatible = IsIntegerAllowed(mode);
					if (!isCompatible && IsFloatAllowed(mode) && WordwallXmlHelper.CanConvertFloatToWordwallXml(inputText))
					{
						modifiedText = WordwallXmlHelper.ConvertFloatToWordwallXml(inputText);
						isCompatible = true;
					}
					// Text modes take numeric content as its tag-stripped text wrapped as
					// plain-text markup, and this returns at once.
					if (!isCompatible && IsTextAllowed(mode)) //strip any formatting and convert to straight text
					{
						modifiedText = WordwallXmlHelper.ConvertTextToWordwallXml(inputText.StripTags());
						return true;
					}
					return isCompatible;
				case RendererEnum.Float  : 
					isCompatible = IsFloatAllowed(mode);
					// Integer mode takes float content only when WordwallXmlHelper reports that it
					// can convert it to integer form; otherwise the text fallback below is tried.
					if (!isCompatible && IsIntegerAllowed(mode) && WordwallXmlHelper.CanConvertIntegerToWordwallXml(inputText))
					{
						modifiedText = WordwallXmlHelper.ConvertIntegerToWordwallXml(inputText);
						isCompatible = true;
					}
					if (!isCompatible && IsTextAllowed(mode)) //strip any formatting and convert to straight text
					{
						modifiedText = WordwallXmlHelper.ConvertTextToWordwallXml(inputText.StripTags());
						return true;
					}
					return isCompatible;
				default: 
					return true;
            }
        }

        /// <summary>
        /// Float implies Integer, so Integer mode accepts only integers while Float accepts both.
        /// </summary>
        public static bool IsIntegerAllowed(EntryModeEnum mode)
        {
            return mode == EntryModeEnum.Integer || mode == EntryModeEnum.Float;
        }

        public static bool IsFloatAllowed(EntryModeEnum mode)
        {
            return mode == EntryModeEnum.Float;
        }

        public static bool IsRichToolsAllowed(EntryModeEnum mode)
        {
            // SimpleText and EquationOrText allow text but not rich tools; only these three modes
            // do.
            switch (mode)
            {
                case EntryModeEnum.EquationOrTextAndImage :
                case EntryModeEnum.Text                   :
                case EntryModeEnum.TextAndImage           :
                    return true;
                default :
                    return false;
            }
        }

        public static bool IsImageAllowed(EntryModeEnum mode)
        {
            switch (mode)
            {
                case EntryModeEnum.EquationOrTextAndImage :
                case EntryModeEnum.Image                  :
                case EntryModeEnum.TextAndImage           :
                    return true;
                default :
                    return false;
            }
        }

        public static bool IsTextAllowed(EntryModeEnum mode)
        {
            // Five modes allow text, and only three of them also allow images.
            switch (mode)
            {
				case EntryModeEnum.EquationOrTextAndImage:
				case EntryModeEnum.Text                  :
				case EntryModeEnum.TextAndImage          :
				case EntryModeEnum.SimpleText            :
				case EntryModeEnum.EquationOrText:
					return true;
                default :
                    return false;
            }
        }

        public static bool IsEquationAllowed(EntryModeEnum mode)
		{
			switch (mode)
			{
				case EntryModeEnum.EquationOrTextAndImage:
				case EntryModeEnum.Equation              :
				case EntryModeEnum.EquationOrText        :
					return true;
				default :
					return false;
			}
		}

        /// <summary>
        /// True as soon as any item has non-whitespace text after tags are stripped; an empty list
        /// gives false.
        /// </summary>
        public static bool IsTextPresent(List<Item> items)
        {
            foreach (Item item in items)
            {
                if (!string.IsNullOrWhiteSpace(item.Text.StripTags()))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Dispatches on the exact runtime type, so a subclass of a listed type falls through to
        /// false. Double, Tree and DoubleWithLabels items are rewritten in place; the other types
        /// are only checked with the two-argument overload and are left unchanged. Any exception
        /// raised during the walk turns into false.
        /// </summary>
        public static bool MakeCompatibleWith(EntryModeEnum primaryMode, EntryModeEnum secondaryMode, ContentData data)
		{
		    try
		    {
                string modifiedText;

                if (data.GetType() == typeof(SingleData))
                {
                    foreach (Item item in data.Items)
                    {
                        if (!IsCompatibleWith(primaryMode, item.Text)) return false;
                    }

                    return true;
                }

                if (data.GetType() == typeof(DoubleData))
                {
                    foreach (Item item in data.Items)
                    {
                        // Text is checked against the primary mode and Text1 against the secondary
                        // mode. A failure returns at once, and items processed before it keep
                        // their rewritten text.
                        if (IsCompatibleWith(primaryMode, item.Text, out modifiedText))
                            item.Text = modifiedText;
                        else
                            return false;

                        if (IsCompatibleWith(secondaryMode, item.Text1, out modifiedText))
                            item.Text1 = modifiedText;
                        else
                            return false;
                    }

                    return true;
                }

                if (data.GetType() == typeof(TreeData))
                {
                    // AllItems flattens the whole tree, so nested items are rewritten too, all
                    // against the primary mode.
                    foreach (Item item in ((TreeData)data).AllItems)
                    {
                        if (IsCompatibleWith(primaryMode, item.Text, out modifiedText))
                            item.Text = modifiedText;
                        else
                            return false;
                    }

                    return true;
                }

                if (data.GetType() == typeof(DoubleWithLabelsData))
                {
                    foreach (Item item in ((DoubleWithLabelsData)data).DoubleItems)
                    {
                        if (IsCompatibleWith(primaryMode, item.Text, out modifiedText))
                            item.Text = modifiedText;
                        else
                            return false;

                        if (IsCompatibleWith(secondaryMode, item.Text1, out modifiedText))
                            item.Text1 = modifiedText;
                        else
                            return false;
                    }

                    return true;
                }

                if (data.GetType() == typeof(TwinData))
                {
                    // The first group's children are checked against the primary mode and the
                    // second group's against the secondary mode. Indexing Items[0] and Items[1]
                    // needs both groups; otherwise the exception is caught and false is returned.
                    foreach (Item item in data.Items[0].Items)
                    {
                        if (!IsCompatibleWith(primaryMode, item.Text)) return false;
                    }

                    foreach (Item item in data.Items[1].Items)
                    {
                        if (!IsCompatibleWith(secondaryMode, item.Text)) return false;
                    }

                    return true;
                }

                if (data.GetType() == typeof(GroupData))
                {
                    // Top-level items go against the primary mode and their direct children
                    // against the secondary mode; deeper levels are not checked.
                    foreach (Item item in data.Items)
                    {
                        if (!IsCompatibleWith(primaryMode, item.Text)) return false;
                        foreach (Item child in item.Items)
                        {
                            if (!IsCompatibleWith(secondaryMode, child.Text)) return false;
                        }
                    }

                    return true;
                }

                if (data.GetType() == typeof(SeatingData))
                {
                    foreach (Item item in ((SeatingData)data).NameItems)
                    {
                        if (!IsCompatibleWith(primaryMode, item.Text)) return false;
                    }

                    return true;
                }

                if (data.GetType() == typeof(SingleWithCheckData))
                {
                    foreach (Item item in ((SingleWithCheckData)data).SingleItems)
                    {
                        if (!IsCompatibleWith(primaryMode, item.Text)) return false;
                    }

                    return true;
                }

                if (data.GetType() == typeof(SingleWithImageData))
                {
                    foreach (Item item in ((SingleWithImageData)data).SingleItems)
                    {
                        if (!IsCompatibleWith(primaryMode, item.Text)) return false;
                    }

                    return true;
                }

                if (data.GetType() == typeof(QuizData))
                {
                    foreach (Item item in data.Items)
                    {
                        if (!IsCompatibleWith(primaryMode, item.Text)) return false;
                        foreach (Item child in item.Items)
                        {
                            if (!IsCompatibleWith(secondaryMode, child.Text)) return false;
                        }
                    }

                    return true;
                }

                if (data.GetType() == typeof(SoloWithMarkupData))
                {
                    // Only the first item is checked.
                    return IsCompatibleWith(primaryMode, data.Items[0].Text);
                }
            }
            catch (Exception)
            {
                //failure - exception thrown
                return false;
            }

		    // Reached for any content type not matched above.
		    return false;
		}
    }
}
