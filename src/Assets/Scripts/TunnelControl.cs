/*
 * Times a build at this tunnel. buildings holds per-weapon counts, and Building starts a repeating
 * BuildProgress whose period is 0.05 s times the total count. Each tick adds 1 percent, so the
 * build finishes after 100 ticks; a total of 2 gives 0.1 s ticks and about 10 s in all. Finishing,
 * game end and CancelBuild all reset the same state and stop the ticks. isBuilding is only ever
 * cleared here, so callers set it and fill buildings before calling Building.
 */
using UnityEngine;

public class TunnelControl : MonoBehaviour {

        public Transform targetPos;
        [HideInInspector] public int[] buildings;
        [HideInInspector] public bool isBuilding = false;
        [HideInInspector] public int percent = 0;
        [HideInInspector] public bool isAIControl = false;
        [HideInInspector] public bool isAISoldier = true;
        [HideInInspector] public int buildAmount;

        void Start ()
        {
                buildings = new int[WeaponsManager.weaponsManagerScript.weapons.Length];
        }

        public void Building ()
        {
                // An AI soldier recomputes the total and, if it is zero, resets the state instead
                // of starting. Any other AI uses buildAmount exactly as the caller left it.
                if (isAIControl)
                {
                        if (isAISoldier)
                        {
                                buildAmount = 0;
                                for (int i = 0; i < buildings.Length; i ++)
                                {
                                        buildAmount += buildings[i];
                                }
                                if (buildAmount > 0) InvokeRepeating("BuildProgress", 0.001f, 0.05f * buildAmount);
                                else
                                {
                                        percent = 0;
                                        isBuilding = false;
                                        isAIControl = false;
                                        isAISoldier = true;
                                }
                        }
                        else
                        {
                                InvokeRepeating("BuildProgress", 0.001f, 0.05f * buildAmount);
                        }
                }
                else
                {
                        // The player path recomputes the total but has no zero check before
                        // scheduling.
                        buildAmount = 0;
                        for (int i = 0; i < buildings.Length; i++)
                        {
                                buildAmount += buildings[i];
                        }
                        // Calling Building while a build is running schedules a second repeating
                        // tick, so progress then advances twice as fast.
                        InvokeRepeating("BuildProgress", 0.001f, 0.05f * buildAmount);
                }
        }

        /// <summary>
        /// This also clears buildings. CancelInvoke does nothing when no tick is scheduled.
        /// </summary>
        public void CancelBuild ()
        {
                percent = 0;
                isBuilding = false;
                for (int i = 0; i < buildings.Length; i++)
                {
                        buildings[i] = 0;
                }
                isAIControl = false;
                isAISoldier = true;
                CancelInvoke("BuildProgress");
        }

        void BuildProgress ()
        {
                // If the game has ended, the build is cancelled before progress advances.
                if (GameEnd.endScript.isEnded)
                {
                        CancelBuild();
                        return;
                }
                percent ++;
                if (percent >= 100)
                {
                        percent = 0;
                        isBuilding = false;
                        for (int i = 0; i < buildings.Length; i++)
                        {
                                buildings[i] = 0;
                        }
                        isAIControl = false;
                        isAISoldier = true;
                        CancelInvoke("BuildProgress");
                }
        }
}
