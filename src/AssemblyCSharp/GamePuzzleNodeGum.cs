/*
 * Draws a puzzle node that takes two pops to clear: above one hit point a pop removes one point
 * and returns the node to idle, and the last pop runs the normal base pop. Each frame the image
 * shows Level2 or Level1 by remaining hit points.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace AssemblyCSharp
{
    public class GamePuzzleNodeGum : GamePuzzleNode
    {
        [SerializeField]
        private Sprite Level2;
        [SerializeField]
        private Sprite Level1;
        protected override void ResetSize()
        {
            var rect = transform as RectTransform;
            // The bottom-centre pivot anchors the node to the floor of its grid cell once it is
            // fitted.
            rect.pivot = new Vector2(0.5f, 0);
            TransformUtility.FullInGridCell(transform as RectTransform);
            (transform as RectTransform).sizeDelta = new Vector2(2, 50);
        }
        public override void DoPop()
        {

            if (NodeInstance.HitPoint > 1)
            {
                NodeInstance.DoDamage(1);

                FSM.DoIdle();

            }
            else
            {
                base.DoPop();
            }
        }

        protected override void Update()
        {
            base.Update();

            if (NodeInstance.HitPoint > 1)
            {
                GetComponent<Image>().sprite = Level2;
            }
            else
            {
                GetComponent<Image>().sprite = Level1;
            }
        }
    }
}
