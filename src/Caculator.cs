/*
 * Computes shop values that grow with stage progress. Each boss stage passed multiplies a base
 * value: the first boss applies one factor, and every later boss applies a second one.
 */
using UnityEngine;

public class Caculator
{
    public class ItemCost
    {
        public static ulong RandomBoxCostRenewal()
        {
            float baseCost = gameConfig.cost.ranBoxBasic;
            // This is the number of bosses passed. Example: with StageBossUnit 10 and reachStage
            // 25, (25-1)/10 = 2, so the cost is basic × multi1 × multi2.
            int confrim = (gameData.userData.reachStage-1) / gameConfig.stage.StageBossUnit;

            for (int i = 0; i < confrim; i++)
            {
                // 보스를 잡았다면 Multi
                if (i==0)
                    baseCost *= gameConfig.cost.ranBoxMulti1;
                else
                    baseCost *= gameConfig.cost.ranBoxMulti2;

                // A product that overflows to infinity is capped at float.MaxValue, and the loop
                // stops.
                if (baseCost == float.PositiveInfinity)
                {
                    baseCost = float.MaxValue;
                    break;
                }
            }

            // The cast drops any fraction; for example, 12.9 becomes 12.
            return (ulong)baseCost;
        }

        public static ulong coinPurchaseGetValueRenewal()
        {
            float baseCost = gameConfig.cost.coinBasic;
            // This uses the same boss count as the random-box cost, so both values step up
            // together at each boss.
            int confrim = (gameData.userData.reachStage-1) / gameConfig.stage.StageBossUnit;

            for (int i = 0; i < confrim; i++)
            {
                // 보스를 잡았다면 Multi
                if (i == 0)
                    baseCost *= gameConfig.cost.coinMulti1;
                else
                    baseCost *= gameConfig.cost.coinMulti2;


                if (baseCost == float.PositiveInfinity)
                {
                    baseCost =float.MaxValue;
                    break;
                }
            }

            return (ulong)baseCost;
        }
    }
}
