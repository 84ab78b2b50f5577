/*
 * Wraps a ChipBayData object as a control and exposes its IsLeft and IsRight flags read-only,
 * casting ObjectData back to ChipBayData on each read.
 */
using System;

using MILATOR.Wordwall.Core.ObjectDatas.Place;

namespace MILATOR.Wordwall.View.Play.Controls
{
	public class ChipBayControl :
		ObjectControl
	{
		public ChipBayControl( ChipBayData data ) : base( data )
		{
		}
		
		#region properties
		public Boolean IsLeft
		{
			get
			{
				return ( ( ChipBayData ) ObjectData ).IsLeft;
			}
		}
		
		public Boolean IsRight
		{
			get
			{
				return ( ( ChipBayData ) ObjectData ).IsRight;
			}
		}
		#endregion
	}
}
