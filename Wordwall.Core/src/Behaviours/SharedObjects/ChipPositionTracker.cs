namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects
{
	internal class ChipPositionTracker
	{
        public ChipPositionTracker(ChipPositionEnum initialStatus)
		{
			Status = initialStatus;
		}

		/// <summary>
		/// InBays becomes OnChoices, and OnChoices becomes InBays.
		/// </summary>
		public void Toggle()
		{
			Status = Status == ChipPositionEnum.InBays ? ChipPositionEnum.OnChoices : ChipPositionEnum.InBays;
		}

		public ChipPositionEnum Status { get; set; }
	}
}
