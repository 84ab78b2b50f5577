/*
 * Shows one centred message on its own sprite in a single broadcast, optionally blinking, and
 * registers that broadcast as the unit's main entry.
 */
namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Units
{
    using Response.Wordpad.Interface;
    using Response.Wordpad.Interface.Units;

    public class MessageWordpadInterfaceUnit :
        WordpadInterfaceUnit
    {
        #region Constructors (1)

        public MessageWordpadInterfaceUnit(string message, bool flash = false, FontSizeEnum fontSize = FontSizeEnum.Medium, ColourEnum colour = ColourEnum.Black)
        {
            this.CreateBroadcasts(1);

            var wordpadString = new WordpadString(message, colour, fontSize, 160);
            var messageText = this.Sprite();

            // X of 0 with centre alignment and a 160-wide string centres the message across the
            // full width, at a fixed y of 55.
            this.Broadcast.AddCreateText(messageText, wordpadString, 0, 55, false, TextAlignEnum.Center);

            if (flash)
            {
                // The blink is applied to the same sprite as the text, so the whole message
                // flashes.
                this.Broadcast.AddMotionStandardBlink(messageText);
            }

            this.Broadcast.DebugName = "messageText";
            this.AddMainEntryCall(this.Broadcast);
        }

        #endregion Constructors
    }
}
