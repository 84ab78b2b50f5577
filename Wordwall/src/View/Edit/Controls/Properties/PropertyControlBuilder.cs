/*
 * Maps a game option to the editor control for its type and passes the option to that control's
 * constructor.
 */
using System;

using MILATOR.Wordwall.Core.GameOptions;

namespace MILATOR.Wordwall.View.Edit.Controls.Properties
{
    public static class PropertyControlBuilder
    {
        /// <summary>
        /// property must not be null, because calling GetType on a null reference throws.
        /// </summary>
        public static PropertyControl Build(GameOption property)
        {
            // Compares exact runtime types, so a subclass of a listed option type matches none of
            // the branches.
            var type = property.GetType();
            if (type == typeof(CheckGameOption))
            {
                return new CheckPropertyControl(property as CheckGameOption);
            }
            if (type == typeof(TimerGameOption))
            {
                return new TimerPropertyControl(property as TimerGameOption);
            }

            if (type == typeof(CountdownGameOption))
            {
                return new CountDownPropertyControl(property as CountdownGameOption);
            }
            if (type == typeof(RadioGameOption))
            {
                return new RadioPropertyControl(property as RadioGameOption);
            }
            if (type == typeof(SpinGameOption))
            {
                return new SpinPropertyControl(property as SpinGameOption);
            }
            if (type == typeof(PairOfSpinsGameOption))
            {
                return new PairSpinPropertyControl(property as PairOfSpinsGameOption);
            }
            if (type == typeof(DifficultyOption))
            {
                return new DifficultyProperty(property as DifficultyOption);
            }
            if (type == typeof(CodebreakerStyleOption))
            {
                return new CodebreakerStyleProperty(property as CodebreakerStyleOption);
            }


            // An option type with no branch above, including a subclass of a listed type, ends
            // here.
            throw new NotImplementedException();
        }
    }
}
