/*
 * Holds a person's name and unique id, records which Player has claimed it, and saves or loads
 * itself as an identity XML element. Write emits only the non-blank name and id children, and Read
 * fills the same properties back from forename, surname and id children. The Guid is generated
 * fresh in the constructor and is never written, so a written and re-read identity gets a new
 * Guid.
 */
using System;
using MILATOR.Wordwall.Toolbox.Xml;
using System.Xml;

namespace MILATOR.Response.Core
{
    public class PlayerIdentity
    {
        public const string StaticXmlName = "identity";

        public PlayerIdentity()
        {
            // The "N" format gives 32 hex digits with no hyphens, different for each instance.
            Guid = System.Guid.NewGuid().ToString("N");
        }

        public string Guid { get; set; }
        public string Forename { get; set; }
        public string Surname { get; set; }
        public string UniqueId { get; set; }
        public int SearchScore { get; set; }
        public Player TakenByPlayer { get; set; }

        public string DisplayName
        {
            get
            {
                // When Forename is blank, Surname is returned unchanged, so if both are blank the
                // result is Surname's own null or whitespace value.
                if (string.IsNullOrWhiteSpace(Forename))
                {
                    return Surname;
                }
                else if (string.IsNullOrWhiteSpace(Surname))
                {
                    return Forename;
                }
                else
                {
                    return Forename + " " + Surname;
                }
            }
        }

        /// <summary>
        /// Empty means unclaimed with no name and no id; an identity that is taken is never empty,
        /// even when all its fields are blank.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return
                    !IsTaken &&
                    string.IsNullOrWhiteSpace(Forename) &&
                    string.IsNullOrWhiteSpace(Surname) &&
                    string.IsNullOrWhiteSpace(UniqueId);
            }
        }

        public bool IsTaken
        {
            get
            {
                return (TakenByPlayer != null);
            }
        }

        public string XmlName
        {
            get
            {
                return StaticXmlName;
            }
        }

        public string XmlType
        {
            get
            {
                return null;
            }
        }

        public void Write(XmlTextWriter xml)
        {
            xml.WriteStartElement(XmlName);

            if (!string.IsNullOrWhiteSpace(Forename))
            {
                xml.WriteElementString("forename", Forename);
            }

            if (!string.IsNullOrWhiteSpace(Surname))
            {
                xml.WriteElementString("surname", Surname);
            }

            if (!string.IsNullOrWhiteSpace(UniqueId))
            {
                xml.WriteElementString("id", UniqueId);
            }

            xml.WriteEndElement();
        }

        public void Read(XmlTextReader xml)
        {
            // Reads at most 100 children; a null name from GoToElement stops the read, and any
            // name other than the three that Write emits throws.
            for (int i = 0; i < 100; i++)
    	    {
                switch (xml.GoToElement(null, XmlName))
                {
                    case null:
                        return;
                    case "forename":
                        Forename = xml.ReadElementContentAsString();
                        break;
                    case "surname":
                        Surname = xml.ReadElementContentAsString();
                        break;
                    case "id":
                        UniqueId = xml.ReadElementContentAsString();
                        break;
                    default:
                        throw new XmlException("unexpected element");
                }
            }
        }
    }
}
