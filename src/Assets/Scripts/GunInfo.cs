/*
 * Sets a soldier's cost label when the object starts, with a random discount half the time. A
 * first roll of 0 or 1 decides whether a discount applies. A second roll from 0 to 19 picks the
 * percent, and cost is reduced and truncated before the label shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunInfo : MonoBehaviour {

	public float cost;//the commander's cost to inital a solider
    public Text costUI;

    private int sellRandom;
    private float sellPercent = 1f;

    void Start() {

        // Random.Range with int arguments excludes the upper bound, so this yields 0 or 1 with
        // even odds.
        sellRandom = UnityEngine.Random.Range(0, 2);

        if (sellRandom == 1) {

            // Twenty outcomes, each equally likely: 5% off for 0 to 2, 10% for 3 to 5, 15% for 6
            // and 7, 20% for 8 and 9, 25% for 10 to 12, 30% for 13 and 14, 35% for 15 and 16, and
            // then 40%, 45% and 50% for 17, 18 and 19.
            sellRandom = UnityEngine.Random.Range(0, 20);

            switch(sellRandom) {
                case 0:
                    sellPercent = 0.95f;
                    // The cast drops the fraction while cost stays a float; for example, a cost of
                    // 105 at 0.95 gives about 99.75 and becomes 99.
                    cost = (int)(cost * sellPercent);
                    break;
                case 1:
                    sellPercent = 0.95f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 2:
                    sellPercent = 0.95f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 3:
                    sellPercent = 0.90f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 4:
                    sellPercent = 0.90f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 5:
                    sellPercent = 0.90f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 6:
                    sellPercent = 0.85f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 7:
                    sellPercent = 0.85f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 8:
                    sellPercent = 0.8f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 9:
                    sellPercent = 0.8f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 10:
                    sellPercent = 0.75f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 11:
                    sellPercent = 0.75f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 12:
                    sellPercent = 0.75f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 13:
                    sellPercent = 0.70f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 14:
                    sellPercent = 0.70f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 15:
                    sellPercent = 0.65f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 16:
                    sellPercent = 0.65f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 17:
                    sellPercent = 0.6f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 18:
                    sellPercent = 0.55f;
                    cost = (int)(cost * sellPercent);
                    break;
                case 19:
                    sellPercent = 0.5f;
                    cost = (int)(cost * sellPercent);
                    break;
                default:
                    break;
            }

            // For example, cost 100 with sellPercent 0.75 becomes 75 and shows 75C on one line and
            // (-25%) below it, in the same orange that GunSelect uses for the selected button.
            costUI.text = cost.ToString() + "C\n(-" + Mathf.Round((1f - sellPercent) * 100f) + "%)";
            costUI.color = new Color(1f, 0.41f, 0.09f, 1f);

        } else {
            costUI.text = cost.ToString() + "C";
        }

    }
}
