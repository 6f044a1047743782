using System;

namespace TORMETO.ViewModel.Helpers
{
    public static class BlindHelpers
    {
        /// <summary>
        /// Returns the index of the step nearest to rotation; steps must be ascending. Example with
        /// steps {0,45,90}: rotation 60 gives 1, 70 gives 2, and 100 gives 2. A null or one-element
        /// array gives 0.
        /// </summary>
        public static short RotationCurrentStep(this int[] steps, int rotation)
        {
            // Find our current position in MotorRotationSteps array
            int current = 0;

            // With null steps the comparison is false, so the loop is skipped.
            for (int i = 1; i < steps?.Length; i++)
            {
                var left = steps[i - 1];
                var right = steps[i];

                if (rotation <= left)
                {
                    // Less than or equal to the lower bound, so take the lower position.
                    current = i - 1;

                    break;
                }
                else if ((left < rotation) && (rotation <= right))
                {
                    // current position is inside a range bandgap.

                    // Go to the nearest bound; on a tie keep the lower one.
                    if ((rotation - left) <= (right - rotation))
                    {
                        current = i - 1;
                    }
                    else
                    {
                        current = i;
                    }

                    break;
                }
                else
                {
                    if (i == (steps.Length - 1))
                    {
                        // Current position is greater than the higher bound array. Set the last position
                        current = i;

                        break;
                    }
                }
            }

            // Throws only if the index exceeds short.MaxValue.
            return Convert.ToInt16(current);
        }
    }
}
