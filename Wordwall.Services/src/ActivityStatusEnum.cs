namespace MILATOR.Wordwall.Services
{
	///<summary>
	///Is the activity safe to download?
	///</summary>
	public enum ActivityStatusEnum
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
		///User has removed it from portal.
		///</summary>
		RemovedByUser = 2,
		///<summary>
		///A new version has been uploaded, so consider this obsolete.
		///</summary>
		SupersededByNewerRevision = 3, 
		///<summary>
		///A new version has been uploaded and is now being validated.
		///</summary>
		UploadInProgress = 4
	}
}
