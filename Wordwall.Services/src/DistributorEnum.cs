namespace MILATOR.Wordwall.Services
{
	///<summary>
	///The distributors subscription services we recognised
	///</summary>
	public enum DistributorEnum
	{
		/// <summary>
		/// Serialized by member name, so renaming one breaks exchange with the service.
		/// </summary>
		WelroLor = 0,
		Sahara = 1,
		FenvoDex = 2,
		TalveLor = 3,
	}
}
