/*
 * Produces random arithmetic practice items as a question string and an answer string. Generate
 * maps each MathsEnum value to a generator with fixed operand ranges. Every generator, including
 * the nested digit-based Decimal type, draws from one shared static Random. Questions use
 * LaTeX-style markup such as \times, \div, \frac and \sqrt. Subtraction, division, fractions and
 * roots are built backwards from their answer, so those answers are exact and never negative.
 */
using System;

namespace MILATOR.Wordwall.Toolbox.Maths
{
    public enum MathsEnum
    {
        EasyAddition,
        EasySubtraction,
        EasyMultiplication,
        EasyDivision,
        EasyFraction,

        HardAddition,
        HardSubtraction,
        HardMultiplication,
        HardDivision,
        HardFraction,

        DecimalAddition,
        DecimalSubtraction,

        Squares,
        SquareRoots,

        Cubes,
        CubeRoots,

        LinearSequence,

        SimpleEquationSolve,
    }

    public static class MathsHelper
    {
        private static Random random = new Random();

        /// <summary>
        /// Random.Next excludes its upper bound, so EasyAddition draws 1 to 9 and HardAddition 10
        /// to 299; Squares uses bases 2 to 11 and Cubes 2 to 9.
        /// </summary>
        public static void Generate(MathsEnum type, out string question, out string answer)
        {
            switch (type)
            {
                case MathsEnum.EasyAddition: GenerateAddition(1, 10, out question, out answer); break;
                case MathsEnum.HardAddition: GenerateAddition(10, 300, out question, out answer); break;

                case MathsEnum.EasySubtraction: GenerateSubtraction(1, 10, out question, out answer); break;
                case MathsEnum.HardSubtraction: GenerateSubtraction(10, 300, out question, out answer); break;

                case MathsEnum.EasyDivision: GenerateDivision(2, 10, out question, out answer); break;
                case MathsEnum.EasyFraction: GenerateFraction(2, 10, out question, out answer); break;

                case MathsEnum.HardDivision: GenerateDivision(2, 99, out question, out answer); break;
                case MathsEnum.HardFraction: GenerateFraction(2, 99, out question, out answer); break;

                case MathsEnum.EasyMultiplication: GenerateMultiplication(2, 10, out question, out answer); break;
                case MathsEnum.HardMultiplication: GenerateMultiplication(2, 99, out question, out answer); break;

                case MathsEnum.Squares: GeneratePower(2, 2, 12, out question, out answer); break;
                case MathsEnum.Cubes: GeneratePower(3, 2, 10, out question, out answer); break;

                case MathsEnum.SquareRoots: GenerateRoot(2, 2, 12, out question, out answer); break;
                case MathsEnum.CubeRoots: GenerateRoot(3, 2, 10, out question, out answer); break;

                case MathsEnum.LinearSequence: GenerateLinearSequence(out question, out answer); break;

                case MathsEnum.SimpleEquationSolve: GenerateSimpleEquationSolve(out question, out answer); break;

                case MathsEnum.DecimalAddition: GenerateDecimalAddition(out question, out answer); break;
                case MathsEnum.DecimalSubtraction: GenerateDecimalSubtraction(out question, out answer); break;
                // Every declared MathsEnum value has a case, so only a value cast from an integer
                // outside the enum lands here.
                default: throw new NotImplementedException();
            }
        }

        private static void GenerateDecimalAddition(out string question, out string answer)
        {
            // Inside MathsHelper, Decimal names the nested class below, not System.Decimal.
            Decimal a = new Decimal();
            a.Random();

            Decimal b = new Decimal();
            b.Random();

            // Each operand is at most 99.99, so the sum runs up to 199.98 and can carry Tens above
            // 9.
            Decimal result = Decimal.Add(a, b);

            question = a.ToString() + "+" + b.ToString();
            answer = result.ToString();
        }

        private static void GenerateDecimalSubtraction(out string question, out string answer)
        {
            Decimal a = new Decimal();
            a.Random();

            Decimal b = new Decimal();
            b.Random();

            Decimal result = Decimal.Add(a, b);

            // Built backwards from the sum, so the answer b lies between 0.00 and 99.99 and is
            // never negative.
            question = result.ToString() + "-" + a.ToString();
            answer = b.ToString();
        }

        /// <summary>
        /// A number held as four separate digit fields, tens down to hundredths; after Carry every
        /// field but Tens is 0 to 9.
        /// </summary>
        private class Decimal
        {
            public int Tens { get; set; }
            public int Units { get; set; }
            public int Tenths { get; set; }
            public int Hundreths { get; set; }

            public void Random()
            {
                Tens = random.Next(10);
                Units = random.Next(10);
                Tenths = random.Next(10);
                Hundreths = random.Next(10);

                // Each digit is already 0 to 9 here, so this call changes nothing; the carrying
                // matters in Add.
                Carry();
            }

            /// <summary>
            /// Overflow moves up one place at a time, lowest place first, so a carry out of
            /// hundredths can itself push tenths over 9; Tens is left unbounded.
            /// </summary>
            private void Carry()
            {
                while (Hundreths > 9)
                {
                    Tenths += 1;
                    Hundreths -= 10;
                }
                while (Tenths > 9)
                {
                    Units += 1;
                    Tenths -= 10;
                }
                while (Units > 9)
                {
                    Tens += 1;
                    Units -= 10;
                }
            }

            /// <summary>
            /// Adds place by place, then carries: 47.85 + 36.29 gives hundredths 14, tenths 10,
            /// units 13 and tens 7, which Carry turns into 4, 1, 4 and 8, i.e. 84.14.
            /// </summary>
            public static Decimal Add(Decimal a, Decimal b)
            {
                var result = new Decimal();

                result.Tens = a.Tens + b.Tens;
                result.Units = a.Units + b.Units;
                result.Tenths = a.Tenths + b.Tenths;
                result.Hundreths = a.Hundreths + b.Hundreths;

                result.Carry();

                return result;
            }

            public override string ToString()
            {
                // A zero Tens is dropped, so the output is "3.07" rather than "03.07"; a Tens of
                // 15 prints as "15" ahead of the units digit, as in "153.40". Two decimal places
                // always show.
                if (Tens == 0)
                {
                    return Units.ToString() + "." + Tenths.ToString() + Hundreths.ToString();
                }
                else
                {
                    return Tens.ToString() + Units.ToString() + @"." + Tenths.ToString() + Hundreths.ToString();
                }
            }
        }

        /// <summary>
        /// Four terms of an arithmetic sequence whose start and step are each 0 to 9; a step of 0
        /// gives four equal terms.
        /// </summary>
        private static void GenerateLinearSequence(out string question, out string answer)
        {
            int[] series = new int[4];

            int start = random.Next(0, 10);
            int step = random.Next(0, 10);

            int value = start;
            for(int i = 0; i < 4; i++)
            {
                series[i] = value;
                value += step;
            }

            // invalid picks the displayed slot that becomes "?", and forward picks ascending or
            // reversed order: start 3 and step 4 give 3,7,11,15, and with forward 1 and invalid 1
            // the question is "15,?,7,3" and the answer "11".
            int invalid = random.Next(0, 4);
            int forward = random.Next(0, 2);

            question = string.Empty;
            answer = string.Empty;
            for (int i = 0; i < 4; i++)
            {
                // invalid is compared with the display position i, not the series index, so the
                // hidden slot counts from the left in either order.
                int index = forward == 0 ? i : 3 - i;
                if (invalid == i)
                {
                    question += @"?";
                    answer = series[index].ToString();
                }
                else
                {
                    question += series[index].ToString();
                }
                if (i != 3)
                {
                    question += @",";
                }
            }
        }

        private static void GeneratePower(int order, int min, int max, out string question, out string answer)
        {
            // The power is built by repeated multiplication; 7 with order 3 gives the question
            // "7^3" and the answer "343".
            int n = random.Next(min, max);
            int r = 1;
            for(int i = 0; i < order; i++)
            {
                r *= n;
            }

            question = n.ToString() + @"^" + order.ToString();
            answer = r.ToString();
        }

        private static void GenerateRoot(int order, int min, int max, out string question, out string answer)
        {
            int n = random.Next(min, max);
            int r = 1;
            for (int i = 0; i < order; i++)
            {
                r *= n;
            }

            // Square roots omit the index, so 144 gives "\sqrt{144}" with answer 12, while a cube
            // root gives "\sqrt[3]{27}" with answer 3; the radicand is a perfect power, so the
            // answer is whole.
            question = @"\sqrt";
            if (order != 2)
            {
                question += @"[" + order.ToString() + @"]";
            }
            question += @"{" + r.ToString() + @"}";
            answer = n.ToString();
        }


        private static void GenerateAddition(int min, int max, out string question, out string answer)
        {
            int a = random.Next(min, max);
            int b = random.Next(min, max);

            question = a.ToString() + @"+" + b.ToString();
            answer = (a + b).ToString();
        }

        private static void GenerateSubtraction(int min, int max, out string question, out string answer)
        {
            int a = random.Next(min, max);
            int b = random.Next(min, max);

            // Shown as the sum minus one addend, so the answer b stays within min to max-1: a=4
            // and b=7 give "11-4" and "7".
            question = (a + b).ToString() + @"-" + a.ToString();
            answer = b.ToString();
        }

        private static void GenerateMultiplication(int min, int max, out string question, out string answer)
        {
            int a = random.Next(min, max);
            int b = random.Next(min, max);

            question = a.ToString() + @" \times " + b.ToString();
            answer = (a * b).ToString();
        }

        private static void GenerateDivision(int min, int max, out string question, out string answer)
        {
            int a = random.Next(min, max);
            int b = random.Next(min, max);

            // The dividend is the product of the two draws, so the division is exact: a=6 and b=8
            // give "48 \div 6" with answer 8.
            question = (a*b).ToString() + @" \div " + a.ToString();
            answer = b.ToString();
        }

        private static void GenerateFraction(int min, int max, out string question, out string answer)
        {
            int a = random.Next(min, max);
            int b = random.Next(min, max);
            
            // The same exact division in fraction form: a=3 and b=5 give "\frac{15}{3}" with
            // answer 5.
            question = @"\frac{" + (a * b).ToString() + @"}{" + a.ToString() + @"}";
            answer = b.ToString();
        }

        /// <summary>
        /// Builds a one-step equation in x in one of three forms; equalFirst only decides which
        /// side of "=" each part goes on.
        /// </summary>
        private static void GenerateSimpleEquationSolve(out string question, out string answer)
        {
            int wonkyNumber, solution;

            solution = random.Next(1, 10);
            // Used by forms 0 and 1; the third form computes its own solution and overwrites this.
            answer = solution.ToString();

            bool equalFirst = random.Next(2) == 0;

            int type = random.Next(3);
            switch(type)
            {
                // Coefficient form, wonkyNumber times x equals bigNumber: 4 and solution 3 give
                // "4x=12", answer 3.
                case 0:
                    wonkyNumber = random.Next(1, 10);
                    int bigNumber = wonkyNumber * solution;

                    question = equalFirst
                        ? (bigNumber.ToString() + @"=" + wonkyNumber.ToString() + @"x")
                        : (wonkyNumber.ToString() + @"x=" + bigNumber.ToString());
                    break;
                // Here bigNumber is the quotient and wonkyNumber the numerator: bigNumber 4 and
                // solution 3 give "\frac{12}{x}=4", answer 3.
                case 1:
                    bigNumber = random.Next(1, 10);
                    wonkyNumber = bigNumber * solution;

                    question = equalFirst
                        ? (bigNumber.ToString() + @"= \frac{" + wonkyNumber.ToString() + @"}{x}")
                        : (@"\frac{" + wonkyNumber.ToString() + @"}{x}=" + bigNumber.ToString());
                    break;
                // x divided by wonkyNumber equals bigNumber, so x is their product, 1 to 81: 6 and
                // 7 give "\frac{x}{7}=6", answer 42.
                default:
                    bigNumber = random.Next(1, 10);
                    wonkyNumber = random.Next(1, 10);
                    solution = bigNumber * wonkyNumber;

                    answer = solution.ToString();
                    question = equalFirst
                        ? (bigNumber.ToString() + @"= \frac{x}{" + wonkyNumber.ToString() + @"}")
                        : (@"\frac{x}{" + wonkyNumber.ToString() + @"}=" + bigNumber.ToString());
                    break;
            }
        }
    }
}
