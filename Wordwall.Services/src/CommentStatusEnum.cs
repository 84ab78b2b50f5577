namespace MILATOR.Wordwall.Services
{
	///<summary>
	///Is the Comment safe for public consumption?
	///</summary>
	public enum CommentStatusEnum
	{		
		///<summary>
		///OK
		///</summary>
		Ok = 0, 
		///<summary>
		///Flagged as innapropriate or does not meet service terms.
		///</summary>
		FlaggedAsInappropriate = 1, 
		///<summary>
		///Remove by a moderator".
		///</summary>
		RemovedByModerator = 2,
	}
}
