/*
 * Behaviour exposing one parameterless Build call for the zone map.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap
{
	internal interface IZoneMapBehaviour : IBehaviour
	{
		void Build();
	}
}
