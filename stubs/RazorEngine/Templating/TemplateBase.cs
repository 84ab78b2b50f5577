// Part of the RazorEngine stand-in (see Razor.cs): the base class of every compiled template.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace RazorEngine.Templating
{
	internal interface ITemplate
	{
		void SetModel(object model);
		string Run();
	}

	/// <summary>
	/// One part of an attribute value as the Razor code generator passes it: its prefix, its value and whether the value
	/// is literal markup.
	/// </summary>
	public class AttributeValue
	{
		public AttributeValue(Tuple<string, int> prefix, object value, bool literal)
		{
			Prefix = prefix.Item1;
			Value = value;
			Literal = literal;
		}

		public string Prefix { get; private set; }
		public object Value { get; private set; }
		public bool Literal { get; private set; }

		public static implicit operator AttributeValue(Tuple<Tuple<string, int>, Tuple<object, int>, bool> value)
		{
			return new AttributeValue(value.Item1, value.Item2.Item1, value.Item3);
		}

		public static implicit operator AttributeValue(Tuple<Tuple<string, int>, Tuple<string, int>, bool> value)
		{
			return new AttributeValue(value.Item1, value.Item2.Item1, value.Item3);
		}
	}

	/// <summary>
	/// Base of a compiled template with a model of type T. Code output (@expr) is HTML encoded, literal markup is not.
	/// </summary>
	public abstract class TemplateBase<T> : ITemplate
	{
		private StringBuilder output = new StringBuilder();

		public T Model { get; set; }

		public abstract void Execute();

		void ITemplate.SetModel(object model)
		{
			Model = (T)model;
		}

		string ITemplate.Run()
		{
			output.Clear();
			Execute();
			return output.ToString();
		}

		public void Write(object value)
		{
			WriteTo(new StringWriter(output), value);
		}

		public void WriteLiteral(string literal)
		{
			output.Append(literal);
		}

		private static void WriteTo(TextWriter writer, object value)
		{
			if (value == null)
			{
				return;
			}
			writer.Write(WebUtility.HtmlEncode(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)));
		}

		public void WriteAttribute(string name, Tuple<string, int> prefix, Tuple<string, int> suffix, params AttributeValue[] values)
		{
			WriteAttributeTo(new StringWriter(output), name, prefix, suffix, values);
		}

		/// <summary>
		/// Writes name="value" from its parts; a single part that is null or false leaves the attribute out, true writes
		/// the attribute name as its value.
		/// </summary>
		private static void WriteAttributeTo(TextWriter writer, string name, Tuple<string, int> prefix, Tuple<string, int> suffix, params AttributeValue[] values)
		{
			if (values.Length == 1 && !values[0].Literal)
			{
				object single = values[0].Value;
				if (single == null || (single is bool && !(bool)single))
				{
					return;
				}
				if (single is bool)
				{
					writer.Write(prefix.Item1 + values[0].Prefix + name + suffix.Item1);
					return;
				}
			}
			writer.Write(prefix.Item1);
			foreach (AttributeValue value in values)
			{
				if (value.Value == null)
				{
					continue;
				}
				writer.Write(value.Prefix);
				if (value.Literal)
				{
					writer.Write(value.Value.ToString());
				}
				else
				{
					WriteTo(writer, value.Value);
				}
			}
			writer.Write(suffix.Item1);
		}
	}
}
