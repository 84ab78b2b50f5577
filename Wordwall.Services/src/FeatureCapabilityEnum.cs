namespace MILATOR.Wordwall.Services
{
	///<summary>
	///List environmental features/modes which might be available
	///</summary>
	public enum FeatureCapabilityEnum
	{
		///<summary>
		///Expree needs to send to server what you do on client
		///</summary>
		Feedback = 1,
		///<summary>
		///Use backend for processing certain features
		///</summary>
		Wordpad = 2,
		///<summary>
		///Enables search by locale from this studio
		///</summary>
		CommunityByLocale = 3,
		///<summary>
		///Enables search by subject from this studio
		///</summary>
		CommunityBySubject = 4,
		///<summary>
		///Enables search by age band from this studio
		///</summary>
		CommunityByAgeBand = 5,
		///<summary>
		///Keep games.xml etc for use from studio to backend
		///</summary>
		Webgames = 6,
		///<summary>
		///Shows the Wordpad filter on the template page
		///</summary>
		RichText = 7,
		///<summary>
		///Enables the games of the classic player mode
		///</summary>
		Classic = 8,
		///<summary>
		///Enables the games of the modern player mode
		///</summary>
		Modern = 9,
	}
}
