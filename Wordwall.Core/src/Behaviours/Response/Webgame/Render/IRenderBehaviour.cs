namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render
{
	/// <summary>
	/// A behaviour that tells the webgame how its tiles are rendered; the game hands it on as its
	/// IRenderSettings.
	/// </summary>
	internal interface IRenderBehaviour : IBehaviour, IRenderSettings
	{
	}
}
