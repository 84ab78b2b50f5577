/*
 * Holds the result of a user login lookup as a data contract, so each property marked as a data
 * member is serialized in the service reply; it has no behaviour, only settable properties.
 */
using System.Runtime.Serialization;

namespace MILATOR.Wordwall.Services
{
	///<summary>
	///User login lookup result
	///</summary>
	[DataContract()]
	public class UserLoginResponse
	{
		///<summary>
		///User unique identifier
		///</summary>
		[DataMember()]
		public int UserId {get; set;}
		///<summary>
		///User licence index
		///</summary>
		[DataMember()]
		public int LicenceId {get; set;}
		[DataMember()]
		public string Forename {get; set;}
		[DataMember()]
		public string Surname {get; set;}
		[DataMember()]
		public string MessageBody {get; set;}
		[DataMember()]
		public string MessageHeader {get; set;}
		[DataMember()]
		public string MessageUrl {get; set;} 
		[DataMember()]
		public LoginResponseCodeEnum ResponseCode {get; set;}
		/// <summary>
		/// Typed as int, not an enum, so the rights level travels as a plain number.
		/// </summary>
		[DataMember()]
		public int AdminRights {get; set;}
		/// <summary>
		/// Subjects and age bands arrive as id-name pair arrays.
		/// </summary>
		[DataMember()]
		public IdNamePair[] Subjects {get; set;}
		[DataMember()]
		public IdNamePair[] AgeBands {get; set;}
		[DataMember()]
		public string TemplateEdit {get; set;}
		[DataMember()]
		public string TemplateView {get; set;}
		[DataMember()]
		public string Themes {get; set;}
		[DataMember()]
		public string Games {get; set;}
		[DataMember()]
		public string Features {get; set;}
	}
}
