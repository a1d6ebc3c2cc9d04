/*
 * Keeps an object and the two player characters, the Hero and the ShiLing from PlayerService,
 * drawn in the right order while they walk around it. The object's collider is split by a line
 * between two child markers, and each physics frame the code works out which side of that line
 * each character stands on. When the characters are on opposite sides, the object stays at the
 * base order and they sit one above and one below it. When they are on the same side, the
 * characters stay at the base order and the object moves above or below them. A count of players
 * inside the trigger decides when the object's own order is reset.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ObjChangeRoleSortOrder : MonoBehaviour
    {
        /// <summary>
        /// Flips which side of the line is drawn in front, so the same script fits a line sloping
        /// either way.
        /// </summary>
        public bool isForwardSlash;
        public SpriteRenderer mySR;

        private Hero sid;
        private ShiLing tori;
        private SpriteRenderer sidSR;
        private SpriteRenderer toriSR;
        private Transform startPoint;
        private Transform endPoint;
        /// <summary>
        /// Direction of the dividing line, from the end marker to the start marker, fixed once in
        /// Start.
        /// </summary>
        private Vector3 vectorShape;
        private Vector3 sidPos;
        private Vector3 toriPos;
        private Vector3 vectorToSid;
        private Vector3 vectorToTori;
        /// <summary>
        /// Number of player colliders inside the trigger; the object's order is reset only when
        /// this returns to zero.
        /// </summary>
        private int restPeople;
        /// <summary>
        /// Base sorting order shared by the object and both characters; the others are placed one
        /// step above or below it.
        /// </summary>
        private int roleSortOrder;

        private void Start()
        {
            startPoint = FTHelper.FindChildNode(gameObject, "向量起点");
            endPoint = FTHelper.FindChildNode(gameObject, "向量终点");
            vectorShape = startPoint.position - endPoint.position;
            roleSortOrder = (FTConfig.mapSortOrder + FTConfig.roleSortOrderOffset);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (FTHelper.IsPlayer(collision))
            {
                // Every player entry caches both characters and their renderers, so Stay can
                // compare them whichever one entered first.
                sid = Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero;
                sidSR = sid.roleAnima2D.mainSprite;
                tori = Stars.SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
                toriSR = tori.roleAnima2D.mainSprite;
                restPeople++;
            }
        }

        private void OnTriggerStay2D(Collider2D collision)
        {
            if (FTHelper.IsPlayer(collision))
            {
                sidPos = sid.transform.position;
                vectorToSid = sidPos - startPoint.position;
                toriPos = tori.transform.position;
                vectorToTori = toriPos - startPoint.position;
                // The z of a 2D cross product is positive on one side of the line and negative on
                // the other, so a negative product means the characters stand on opposite sides.
                // Example with vectorShape (1,0): sid at (0,1) gives 0*0-1*1 = -1, tori at (0,-1)
                // gives 0*0-(-1)*1 = 1, and the product -1 takes this branch. A character exactly
                // on the line gives zero and falls to the else branch.
                if (Vector3.Cross(vectorToSid, vectorShape).z * Vector3.Cross(vectorToTori, vectorShape).z < 0)
                {
                    mySR.sortingOrder = roleSortOrder;
                    if (Vector3.Cross(vectorToSid, vectorShape).z < 0)
                    {
                        // With isForwardSlash true, a character on the negative side is drawn at
                        // base+1, in front of the object, and the other at base-1.
                        sidSR.sortingOrder = isForwardSlash ? roleSortOrder + 1 : roleSortOrder - 1;
                        toriSR.sortingOrder = isForwardSlash ? roleSortOrder - 1 : roleSortOrder + 1;
                    }
                    else
                    {
                        sidSR.sortingOrder = isForwardSlash ? roleSortOrder - 1 : roleSortOrder + 1;
                        toriSR.sortingOrder = isForwardSlash ? roleSortOrder + 1 : roleSortOrder - 1;
                    }
                }
                else
                {
                    sidSR.sortingOrder = roleSortOrder;
                    toriSR.sortingOrder = roleSortOrder;
                    // Both characters are on the same side here, so checking sid's side is enough
                    // to choose whether the object goes above or below them.
                    if (Vector3.Cross(vectorToSid, vectorShape).z < 0)
                    {
                        mySR.sortingOrder = isForwardSlash ? roleSortOrder - 1 : roleSortOrder + 1;
                    }
                    else
                    {
                        mySR.sortingOrder = isForwardSlash ? roleSortOrder + 1 : roleSortOrder - 1;
                    }
                }
            }
  
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (FTHelper.IsPlayer(collision))
            {
                // Each player exit returns the characters to the base order. The object's order is
                // restored only after the last player has left.
                sidSR.sortingOrder = roleSortOrder;
                toriSR.sortingOrder = roleSortOrder;
                restPeople--;
                if (restPeople == 0)
                {
                    mySR.sortingOrder = roleSortOrder;
                    sidSR.sortingOrder = roleSortOrder;
                    toriSR.sortingOrder = roleSortOrder;
                }
            }
        }
    }
}
