/*
 * Holds one collision query's requested and possible distances plus up to MaxResults touched tile
 * values, and answers whether a given tile was touched at all or whether only one or two given
 * tiles were.
 */
namespace Dortatra.Collision
{
    public class Results
    {
        public const int MaxResults = 6;

        public bool DidTouchAny(int tile)
        {
            for (int i = 0; i < TilesTouchedCount; ++i)
            {
                if (TilesTouched[i] == tile)
                {
                    return true;
                }
            }

            return false;
        }

        public bool OnlyTouched(int tile)
        {
            // With a count of zero or the initial -1 the loop never runs, so this stays false:
            // touching nothing never counts as only touching.
            bool didOnlyTouched = TilesTouchedCount > 0;
            for (int i = 0; i < TilesTouchedCount; ++i)
            {
                if (TilesTouched[i] != tile)
                {
                    didOnlyTouched = false;
                }
            }

            return didOnlyTouched;
        }

        public bool OnlyTouched(int tile1, int tile2)
        {
            bool didOnlyTouched = TilesTouchedCount > 0;
            for (int i = 0; i < TilesTouchedCount; ++i)
            {
                if (TilesTouched[i] != tile1 && TilesTouched[i] != tile2)
                {
                    didOnlyTouched = false;
                }
            }

            return didOnlyTouched;
        }

        public float DistReq = -1;
        public int TilesTouchedCount = -1;
        public int[] TilesTouched = new int[MaxResults];
        public float DistPossible = -1;
    }
}
