namespace MILATOR.Wordwall.Core.GameOptions
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	using Properties;

	/// <summary>
	/// GameOption is a store for options that will be specific to certain games.
	/// </summary>
	public abstract class GameOption
	{
		/// <summary>
		/// Defines a new GameOption that can have a default value
		/// </summary>
		/// <param name="xmlTag">The unique Xml tag that the option will be stored as</param>
		/// <param name="defaultValue">The default value of the option</param>
		/// <param name="forceRebuild">Whether changing the option will cause a force rebuild</param>
		protected GameOption(string xmlTag, object defaultValue, bool forceRebuild)
		{
			// Both are required here because ValueType is taken from the default's runtime type.
			if (defaultValue == null || xmlTag == null) throw new ArgumentNullException();

			XmlTag = xmlTag;
			// Fixed for the option's lifetime; all later assignments are parsed or checked against
			// it.
			ValueType = defaultValue.GetType();
			UntypedDefaultValue = defaultValue;
			UntypedValue = defaultValue;
			ForceRebuild = forceRebuild;
			IsMirrorRequired = false;
		}

		/// <summary>
		/// Defines a new GameOption with no default value
		/// </summary>
		/// <param name="xmlTag">The unique Xml tag that the option will be stored as</param>
		protected GameOption(string xmlTag)
		{
			// No ValueType is set on this path, so the option depends on a Mirror being assigned
			// before its value is set.
			XmlTag = xmlTag;
			IsMirrorRequired = true;
		}

		/// <summary>
		/// Whether changing this option will cause a force rebuild
		/// </summary>
		public bool ForceRebuild { get; set; }

		/// <summary>
		/// A method to apply a game option to a set of GameOptions. There are no guards against misuse of this method.
		/// </summary>
		/// <param name="options">An IEnumerable containing the current options</param>
		/// <param name="content">The value to set the option to</param>
		/// <param name="type">The XmlTag of the option that is to be modified</param>
		/// <returns>Whether the option was found or not</returns>
		public static bool ParseOption(IEnumerable<GameOption> options, string content, string type)
		{
			// Only the first option with a matching tag is updated; later duplicates are left
			// unchanged.
			if (options == null) return false;

			foreach (var option in options)
				if (option.XmlTag == type)
				{
					// The string is parsed into ValueType by the UntypedValue setter, which throws
					// if parsing fails.
					option.UntypedValue = content;
					return true;
				}

			return false;
		}

		/// <summary>
		/// Writes the GameOptions out to the Xml that will be saved when the content is Saved.
		/// If the value of a GameOption is the same as the default no entry will be saved.
		/// </summary>
		/// <param name="options">The GameOption to write out</param>
		/// <param name="xml">The XmlTextWriter used to write the options to</param>
		public static void WriteOptions(IEnumerable<GameOption> options, XmlTextWriter xml)
		{
			if (options == null) return;

			foreach (GameOption option in options)
			{
				// Defaults are omitted to keep the saved XML small, and mirrored options are
				// skipped so the value is written once, by its source.
				if (option.IsDefault == false && option.IsMirrorRequired == false)
				{
					xml.WriteStartElement(Xml.OptionElement);
					xml.WriteAttributeString(Xml.TypeAttribute, option.XmlTag);
					// The element is still written for a null value, just with empty text.
					if (option.UntypedValue != null)
						xml.WriteString(option.UntypedValue.ToString());
					xml.WriteEndElement();
				}
			}
		}

		/// <summary>
		/// Whether the current value of the option is the same as the default.
		/// </summary>
		public bool IsDefault
		{
			get
			{
				// Two nulls count as default; a single null never does.
				if (UntypedValue == null || UntypedDefaultValue == null) return UntypedValue == null && UntypedDefaultValue == null;
				// Compared as text, so a value set to a string such as "Hard" matches an enum
				// default Hard.
				return UntypedValue.ToString() == UntypedDefaultValue.ToString();
			}
		}

		#region Properties
		/// <summary>
		/// The Xml Tag that the option will be stored as.
		/// </summary>
		public string XmlTag { get; set; }

		/// <summary>
		/// The current value of the option.
		/// Types will be parsed if a string value is given.
		/// </summary>
		public object UntypedValue
		{
			// A mirrored option reads and writes through to its mirror's storage rather than its
			// own field.
			get { return Mirror == null ? value : Mirror.value; }
			set
			{
				if (Mirror != null)
					Mirror.UntypedValue = value;
				else
				{
					if (value == null)
					{
						// a game option with a default null value
						if (ValueType.IsClass == false) throw new ArgumentNullException("cannot be assigned to null");
						// Null strings are stored as empty so ToString and IsDefault behave
						// consistently.
						if (ValueType == typeof(string))
							this.value = string.Empty;
						else
							this.value = null;
					}
					else
					{
						// Exact type match only; a subtype or a boxed integer for an enum falls
						// through to the string check and throws.
						if (value.GetType() == ValueType)
							// we are dealing with the same type so just assign it
							this.value = value;
						else
						{
							// maybe its a string we can parse into this type?
							var strValue = value as string;
							if (strValue != null)
							{
								// are we trying to parse an enum?
								if (ValueType.IsEnum)
									this.value = Enum.Parse(ValueType, strValue);
								else
									this.value = ValueType.GetMethod("Parse", new[] { typeof(string) }).Invoke(null, new[] { value });
							}
							else throw new ArgumentException("set type must be the same as ValueType or it must be parsable string");
						}
					}
				}
			}
		}

		/// <summary>
		/// The untyped value that the option should revert to when reset. This can safely be null, but for all non-question type options must be set.
		/// </summary>
		public object UntypedDefaultValue
		{
			// Defaults follow the mirror too, so IsDefault compares against the source option's
			// default.
			get { return Mirror == null ? untypedDefaultValue : Mirror.UntypedDefaultValue; }
			set
			{
				if (Mirror != null)
					Mirror.UntypedDefaultValue = value;
				else
					untypedDefaultValue = value;
			}
		}

		/// <summary>
		/// The type that this game option should be.
		/// </summary>
		public Type ValueType { get; private set; }
		#endregion

		/// <summary>
		/// Returns the current value of the option as a string.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Empty rather than null so callers can use the result directly as text.
			return UntypedValue == null ? string.Empty : UntypedValue.ToString();
		}

		/// <summary>
		/// Specifies whether or not this option is a combination of two options. If so, this option
		/// will never be saved out to XML.
		/// </summary>
		public bool IsMirrorRequired { get; protected set; }

		/// <summary>
		/// Gets or sets the mirror.
		/// </summary>
		/// <value>The mirror.</value>
		public GameOption Mirror { get; set; }

		object value;
		object untypedDefaultValue;
	}

	/// <summary>
	/// A GameOption for the Codebreaker style that stores a <see cref="CodebreakerEnum"/>
	/// </summary>
	public class CodebreakerStyleOption : GameOption
	{
		/// <summary>
		/// Instantiates a new CodebreakerStyleOption
		/// </summary>
		/// <param name="xmlTag">The option's Xml tag</param>
		/// <param name="defaultValue">The default value of the option</param>
		public CodebreakerStyleOption(string xmlTag, CodebreakerEnum defaultValue)
			: base(xmlTag, defaultValue, true)
		{
		}

		/// <summary>
		/// Instantiates a new CodebreakerStyleOption
		/// </summary>
		/// <param name="xmlTag">The option's Xml tag</param>
		public CodebreakerStyleOption(string xmlTag)
			: base(xmlTag)
		{
		}

		/// <summary>
		/// The Value of the option
		/// </summary>
		public CodebreakerEnum Value { get { return (CodebreakerEnum)UntypedValue; } set { UntypedValue = value; } }

		/// <summary>
		/// The default value of the option
		/// </summary>
		public CodebreakerEnum DefaultValue { get { return (CodebreakerEnum)UntypedDefaultValue; } set { UntypedDefaultValue = value; } }

	}

	/// <summary>
	/// A GameOption for the option of difficulty that stores a <see cref="DifficultyEnum"/>
	/// </summary>
	public class DifficultyOption : GameOption
	{
		/// <summary>
		/// Instantiates a new DifficultyOption
		/// </summary>
		/// <param name="xmlTag">The option's Xml tag</param>
		/// <param name="defaultValue">The default value of the option</param>
		public DifficultyOption(string xmlTag, DifficultyEnum defaultValue)
			: base(xmlTag, defaultValue, false)
		{
		}

		/// <summary>
		/// Instantiates a new DifficultyOption
		/// </summary>
		/// <param name="xmlTag">The option's Xml tag</param>
		public DifficultyOption(string xmlTag)
			: base(xmlTag)
		{
		}

		/// <summary>
		/// The Value of the option
		/// </summary>
		public DifficultyEnum Value { get { return (DifficultyEnum)UntypedValue; } set { UntypedValue = value; } }

		/// <summary>
		/// The default value of the option
		/// </summary>
		public DifficultyEnum DefaultValue { get { return (DifficultyEnum)UntypedDefaultValue; } set { UntypedDefaultValue = value; } }
	}
}
