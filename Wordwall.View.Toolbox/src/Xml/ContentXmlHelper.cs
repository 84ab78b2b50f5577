/*
 * Turns a custom content XML format into a WPF FlowDocument: it rewrites the input node by node
 * into FlowDocument XAML and then parses that with XamlReader. Known element names become styled
 * Paragraphs, Hyperlinks, bordered images or ListBoxes. Resource elements are not written at all
 * but collected into ResourceItem lists, one list per ResourceList. After parsing, those lists are
 * handed to the ListBoxes in document order, so the order of lists built while reading must match
 * the order in which the ListBoxes appear.
 */
namespace MILATOR.Wordwall.View.Toolbox.Xml
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Markup;
    using System.Xml;
    using MILATOR.Wordwall.View.Toolbox.UI;

    public static class ContentXmlHelper
    {
        /// <summary>
        /// Writes the named attribute onto whichever element the writer has open and removes it
        /// from the list, so the general attribute loop does not write it again. A missing
        /// attribute is skipped.
        /// </summary>
        private static void MoveAttribute(XmlTextWriter xmlWriter, List<NameValuePair> attributeList, String name)
        {
            var attribute = attributeList.Find(a => a.Name == name);

            if (attribute == null)
            {
                return;
            }

            attributeList.Remove(attribute);
            xmlWriter.WriteAttributeString(name, attribute.Value);
        }

        public static FlowDocument ContentXmlToFlowDocument(String contentXml)
        {
            XmlTextReader xmlReader = new XmlTextReader(new StringReader(contentXml));
            // With no resolver, the reader does not fetch external entities or DTDs named in the
            // input.
            xmlReader.XmlResolver = null;
            StringWriter strWriter = new StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(strWriter);
            List<NameValuePair> attributeList = new List<NameValuePair>();
            List<ResourceItem> resourceInfo = null;
            List<List<ResourceItem>> resourceLists = new List<List<ResourceItem>>();

            xmlWriter.Formatting = Formatting.Indented;
            // elementCount is -1 from a Resource start tag until its end, telling the closing
            // steps that no output element was opened for it; at all other times it is 0.
            int elementCount = 0;

            // Only element starts, text and element ends are handled; whitespace, comments and
            // other node types are not copied to the output.
            while (xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.Element:
                        String name = xmlReader.Name;

                        switch (name)
                        {
                            case "WwDocument":
                                // Convert Ww Document Element to FlowDocument
                                xmlWriter.WriteStartElement("FlowDocument");
                                // The root carries the XAML namespaces so that XamlReader can
                                // resolve FlowDocument and the elements inside it.
                                xmlWriter.WriteAttributeString("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
                                xmlWriter.WriteAttributeString("xmlns:x", "http://schemas.microsoft.com/winfx/2006/xaml");
                                break;

                            case "Paragraph":
                                // Convert Paragraph to FlowDocument Paragraph with correct Style
                                xmlWriter.WriteStartElement("Paragraph");
                                // DynamicResource defers the style lookup until the document sits
                                // in an element tree, so parsing does not depend on the key being
                                // available.
                                xmlWriter.WriteAttributeString("Style", "{DynamicResource FlowNormal}");
                                break;

                            case "Header":
                                // Convert Header to FlowDocument Paragraph with correct Style
                                xmlWriter.WriteStartElement("Paragraph");
                                xmlWriter.WriteAttributeString("Style", "{DynamicResource FlowHeader}");
                                break;

                            case "Title":
                                // Convert Title to FlowDocument Paragraph with correct Style
                                xmlWriter.WriteStartElement("Paragraph");
                                xmlWriter.WriteAttributeString("Style", "{DynamicResource FlowTitle}");
                                break;

                            case "Subheader":
                                // Convert Subheader to FlowDocument Paragraph with correct Style
                                xmlWriter.WriteStartElement("Paragraph");
                                xmlWriter.WriteAttributeString("Style", "{DynamicResource FlowSubheader}");
                                break;

                            case "Hyperlink":
                                // Convert Hyperlink to Hyperlink with correct Style
                                xmlWriter.WriteStartElement("Hyperlink");
                                xmlWriter.WriteAttributeString("Style", "{DynamicResource FlowHyperlink}");
                                break;

                            case "Image":
                                // Convert Image to Hyperlink with correct Style
                                xmlWriter.WriteStartElement("Hyperlink");
                                xmlWriter.WriteAttributeString("Style", "{DynamicResource FlowImagelink}");
                                break;

                            case "ResourceList":
                                // Convert ResourceList to ListBox
                                xmlWriter.WriteStartElement("InlineUIContainer");
                                xmlWriter.WriteStartElement("ListBox");
                                xmlWriter.WriteAttributeString("ItemContainerStyle", "{DynamicResource FlowResourceListItem}");
                                xmlWriter.WriteAttributeString("ItemsPanel", "{DynamicResource FlowResourceListPanel}");
                                xmlWriter.WriteAttributeString("ItemTemplate", "{DynamicResource FlowResourceListTemplate}");
                                xmlWriter.WriteEndElement();

                                // resourceInfo points at the newest list, so each Resource is
                                // added to the ResourceList opened most recently.
                                resourceInfo = new List<ResourceItem>();
                                resourceLists.Add(resourceInfo);
                                break;

                            case "Resource":
                                // Nothing is written for a Resource; the -1 tells the
                                // empty-element and end-tag steps below not to close an element
                                // for it.
                                elementCount = -1;
                                break;

                            default:
                                xmlWriter.WriteStartElement(xmlReader.Name);
                                break;
                        }

                        // Read before the attributes are visited, because MoveToNextAttribute
                        // leaves the reader on an attribute node rather than the element.
                        bool isEmptyElement = xmlReader.IsEmptyElement;
                        attributeList.Clear();

                        if (xmlReader.HasAttributes)
                        {
                            while (xmlReader.MoveToNextAttribute())
                            {
                                NameValuePair nameValuePair = new NameValuePair(xmlReader.Name, xmlReader.Value);

                                attributeList.Add(nameValuePair);
                            }
                        }

                        switch (name)
                        {
                            case "Resource":
                                // Add Resource info from ContentXml to Resource list and remove from attribute list (nothing to write to FlowDocumentX-Xml for Resource info)
                                ResourceItem resourceItem = new ResourceItem();
                                foreach (NameValuePair nameValuePair in attributeList)
                                {
                                    // Each attribute name is matched, case-sensitively, to the
                                    // ResourceItem property of the same name, and its text is
                                    // stored there. For example, Title="Maps" sets
                                    // resourceItem.Title to "Maps".
                                    PropertyInfo p = typeof(ResourceItem).GetProperty(nameValuePair.Name);
                                    p.SetValue(resourceItem, nameValuePair.Value, null);
                                }

                                resourceInfo.Add(resourceItem);
                                attributeList.Clear();
                                break;

                            case "Image":
                                // Extra image processing on attributes
                                MoveAttribute(xmlWriter, attributeList, "NavigateUri");

                                // Add border and image to embedded in Hyperlink (Image) element.
                                xmlWriter.WriteStartElement("InlineUIContainer");
                                xmlWriter.WriteStartElement("Border");
                                xmlWriter.WriteAttributeString("BorderBrush", "Black");
                                xmlWriter.WriteAttributeString("BorderThickness", "1");
                                // Width, Height and Source move onto the inner Image. The three
                                // WriteEndElement calls close Image, Border and InlineUIContainer,
                                // leaving the Hyperlink open, and any other attributes of the
                                // source Image are dropped.
                                xmlWriter.WriteStartElement("Image");
                                xmlWriter.WriteAttributeString("Stretch", "Fill");
                                MoveAttribute(xmlWriter, attributeList, "Width");
                                MoveAttribute(xmlWriter, attributeList, "Height");
                                MoveAttribute(xmlWriter, attributeList, "Source");
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteEndElement();
                                xmlWriter.WriteEndElement();
                                attributeList.Clear();
                                break;
                        }

                        // Write attributes for element. All attributes are the same when using CompactXml and normal Xml
                        foreach (NameValuePair nameValuePair in attributeList)
                        {
                            xmlWriter.WriteAttributeString(nameValuePair.Name, nameValuePair.Value);
                        }

                        // Write EndElement for empty elements
                        if (isEmptyElement)
                        {
                            // A self-closing Resource opened nothing, so only the marker is reset.
                            // Every other self-closing element is closed here, since the reader
                            // reports no separate end node for it.
                            if (elementCount == -1)
                            {
                                elementCount = 0;
                            }
                            else
                            {
                                xmlWriter.WriteEndElement();
                            }
                        }
                        break;

                    case XmlNodeType.Text:
                        xmlWriter.WriteString(xmlReader.Value);
                        break;

                    case XmlNodeType.EndElement:
                        // Exceptions from the writer while closing are swallowed, and reading
                        // continues with the next node.
                        try
                        {
                            // Handle Resource (NormerexDocument extended) elements
                            if (elementCount != -1)
                            {
                                // A Resource end tag has nothing to close. Any other end tag
                                // closes the element written for its start tag, which for
                                // ResourceList is the InlineUIContainer.
                                xmlWriter.WriteEndElement();
                            }

                            for (int i = 0; i < elementCount; i++)
                            {
                                xmlWriter.WriteEndElement();
                            }
                        }
                        catch (Exception)
                        {
                        }
                        elementCount = 0;
                        break;
                }
            }

            // Convert the XmlDocument to string. Parse the string into a Document
            string result = strWriter.ToString();
            // The text starts with the FlowDocument tag only when the input root was WwDocument,
            // since no XML declaration is written. Any other output is wrapped in a FlowDocument
            // that carries the XAML namespaces.
            if (!result.StartsWith("<FlowDocument", StringComparison.Ordinal))
            {
                result = "<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\">" + result + "</FlowDocument>";
            }

            // Parse throws if the generated XAML is not valid, for example when an unknown element
            // name copied through by the default case is not a XAML type.
            FlowDocument flowDocument = (FlowDocument)XamlReader.Parse(result);

            // Replace InlineUIContainer that contains ListBox with the ListBox from before converting to XmlDocument
            int resourceListCount = 0;
            // Steps through every context position. A position whose next symbol is the end of an
            // InlineUIContainer occurs once per container, so each embedded ListBox is reached
            // once, in document order. For example, with two ResourceList elements where the first
            // holds three Resource entries, the first ListBox receives the three-item list and the
            // second ListBox receives the other.
            for (TextPointer tp = flowDocument.ContentStart; tp != null && tp.CompareTo(flowDocument.ContentEnd) <= 0; tp = tp.GetNextContextPosition(LogicalDirection.Forward))
            {
                if (tp.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.ElementEnd && tp.Parent is InlineUIContainer)
                {
                    var obj = (tp.Parent as InlineUIContainer).Child;
                    // Image containers hold a Border instead and are passed over.
                    if (obj is ListBox)
                    {
                        ListBox listBox = obj as ListBox;
                        listBox.ItemsSource = resourceLists[resourceListCount++];
                    }
                }
            }

            return flowDocument;
        }

        /// <summary>
        /// Uses the same walk as the conversion, so the ListBoxes come back in the order in which
        /// their lists were filled.
        /// </summary>
        public static List<ListBox> FindResourceListBoxes(FlowDocument flowDocument)
        {
            List<ListBox> listBoxList = new List<ListBox>();
            for (TextPointer tp = flowDocument.ContentStart; tp != null && tp.CompareTo(flowDocument.ContentEnd) <= 0; tp = tp.GetNextContextPosition(LogicalDirection.Forward))
            {
                if (tp.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.ElementEnd && tp.Parent is InlineUIContainer)
                {
                    var obj = (tp.Parent as InlineUIContainer).Child;
                    if (obj is ListBox)
                    {
                        listBoxList.Add(obj as ListBox);
                    }
                }
            }

            return listBoxList;
        }

        /// <summary>
        /// The Buttons come from each ListBox's visual and logical children, so buttons created by
        /// item templates appear only after those templates have been applied.
        /// </summary>
        public static List<Button> FindResourceButtons(FlowDocument flowDocument)
        {
            List<Button> foundButtons = new List<Button>();

            for (TextPointer tp = flowDocument.ContentStart; tp != null && tp.CompareTo(flowDocument.ContentEnd) <= 0; tp = tp.GetNextContextPosition(LogicalDirection.Forward))
            {
                if (tp.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.ElementEnd && tp.Parent is InlineUIContainer)
                {
                    var obj = (tp.Parent as InlineUIContainer).Child;
                    if (obj is ListBox)
                    {
                        var children = obj.FindAllChildren<Button>();
                        foundButtons.AddRange(children);
                    }
                }
            }

            return foundButtons;
        }
    }
}
