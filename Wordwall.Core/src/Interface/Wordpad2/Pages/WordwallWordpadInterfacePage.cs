/*
 * Abstract base for Wordwall wordpad pages that adds a helper for picking one of the four
 * navigation keys at random.
 */
using System;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Pages;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages
{
    public abstract class WordwallWordpadInterfacePage : WordpadPage
    {
        /// <summary>
        /// A single static generator shared by every page instance.
        /// </summary>
        private static Random random = new Random();
        protected KeyEnum GetRandomNavigationKey()
        {
            // Next(4) returns 0 to 3, so the default branch returns Right when the value is 3.
            switch (random.Next(4))
            {
                case 0:
                    return KeyEnum.Up;
                case 1:
                    return KeyEnum.Left;
                case 2:
                    return KeyEnum.Down;
                default:
                    return KeyEnum.Right;
            }
        }
    }
}
