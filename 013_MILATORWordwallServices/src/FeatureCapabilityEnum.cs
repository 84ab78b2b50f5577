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
		UsageTracking = 1,
		///<summary>
		///Use backend for processing certain features
		///</summary>
		Wordpad2 = 2,
		///<summary>
		///Enables search by locale from this studio
		///</summary>
		SearchByLocale = 3,
		///<summary>
		///Enables search by subject from this studio
		///</summary>
		SearchBySubject = 4,
		///<summary>
		///Enables search by age band from this studio
		///</summary>
		SearchByAgeBand = 5,
		///<summary>
		///Keep games.xml etc for use from studio to backend
		///</summary>
		Webgames = 6,
	}
}
