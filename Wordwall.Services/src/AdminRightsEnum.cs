namespace MILATOR.Wordwall.Services
{
	///<summary>
	///The actions that a user can perform functionally
	///</summary>
	public enum AdminRightsEnum
	{
		///<summary>
		/// 0, blocked
		///</summary>
		Blocked = 0, 
		///<summary>
		/// 1, see 2 excluding commenting
		///</summary>
		Restricted = 1,
		///<summary>
		/// 2, read only in library + clients + can request support
		///</summary>
		Normal = 2,
		///<summary>
		/// 3, see 4 but in local licence only
		///</summary>
		LocalAdmin = 3,    
		///<summary>
		/// 4, can manage licences, can unblock people, manage community, available in services only
		///</summary>
		GlobalAdmin = 4,
		///<summary>
		/// 5, available in client GUI only, with flag
		///</summary>
		SuperAdmin = 5
	}
}
