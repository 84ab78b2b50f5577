/*
 * A check object whose position doubles as its palette index and zoom group. Restarting clears the
 * check, and restart is offered only while the object is checked.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Check
{
    using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;

	public class CheckCheckData : CheckData, IRestartableObjectData
    {
        public CheckCheckData(int position)
        {
            this.Position = position;
			this.PaletteIndex = position;
        }

        public int Position
        {
            get;
            set;
        }

		public
			override
			int? ZoomGroup
		{
			get
			{
				return this.Position;
			}
		}

		public void Restart()
		{
			this.IsChecked = false;
		}

		public bool IsRestartAvailable
		{
			get
			{
				return this.IsChecked;
			}
		}
	}
}
