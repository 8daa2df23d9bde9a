/*
 * Base class for scene objects picked with a mouse raycast. When HandleRaycast is called on an
 * enabled object that the subclass allows, it records the current frame. It then either reports a
 * click or tints the mesh and reports a hover. LateUpdate ends the hover in any frame without a
 * hit, restoring the color and calling ProcessHoveredRemoved. Subclasses hook in through the
 * virtual methods, and GetLocalTurnHero lets them check that this client owns the current turn.
 */
using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.interaction;
using com.ixvoto.gameplay.turnmanagement;
using UnityEngine;

namespace com.ixvoto.gameplay.ui
{
    public abstract class RaycastSelectable : MonoBehaviour, IRaycastable
    {
        [Tooltip("The mesh which will we update the UI for when hovered/selected")]
        [SerializeField]
        MeshRenderer renderMesh;

        [Tooltip("Color to use when the mouse is hovered over this object for selection for this purpose.")]
        [SerializeField]
        Color highlightColor;

        /// <summary>
        /// Holds the material color from before highlighting, so that UnselectObject can put it
        /// back.
        /// </summary>
        Color defaultColor;

        bool inSelection;
        /// <summary>
        /// The frame number of the last accepted hit; the hover stays live only while this equals
        /// the current frame.
        /// </summary>
        int selectionTick;
        bool objectIsSelected;

        bool IRaycastable.HandleRaycast()
        {
            if (!enabled)
            {
                return false;
            }

            return ProcessRaycastHover();
        }

        protected virtual void LateUpdate()
        {
            // A hover has to be renewed every frame. If a hit lands in frame 100 and none comes in
            // frame 101, the hover ends here during frame 101.
            if (inSelection && Time.frameCount != selectionTick)
            {
                UnselectObject();
                ProcessHoveredRemoved();
                inSelection = false;
            }
        }

        bool ProcessRaycastHover()
        {
            if (!ValidateSelectionAllowed())
            {
                return false;
            }

            inSelection = true;
            selectionTick = Time.frameCount;
            // A click frame applies no tint, but a highlight left over from earlier hover frames
            // stays in place.
            if (Input.GetMouseButtonDown(0))
            {
                ProcessClicked();
            }
            else
            {
                SelectObject();
                ProcessHovered();
            }

            return true;
        }

        void SelectObject()
        {
            // This guard stops repeated hovers from overwriting defaultColor with the highlight
            // color.
            if (objectIsSelected)
            {
                return;
            }

            objectIsSelected = true;
            // In Unity, reading renderer.material gives this renderer its own material instance,
            // so the tint does not touch other objects that share the material.
            defaultColor = renderMesh.material.color;
            renderMesh.material.color = highlightColor;
        }

        void UnselectObject()
        {
            if (!objectIsSelected)
            {
                return;
            }

            objectIsSelected = false;
            renderMesh.material.color = defaultColor;
        }

        /// <summary>
        /// Subclasses should override this and determine if selection in this context is allowed.
        /// </summary>
        protected virtual bool ValidateSelectionAllowed() => true;

        /// <summary>
        /// Can be overridden on subclasses for desired behavior.
        /// </summary>
        protected virtual void ProcessHovered()
        {
        }

        /// <summary>
        /// Can be overridden on subclasses for desired behavior.
        /// </summary>
        protected virtual void ProcessClicked()
        {
        }

        /// <summary>
        /// Can be overridden on subclasses for desired behavior.
        /// </summary>
        protected virtual void ProcessHoveredRemoved()
        {

        }

        /// <summary>
        /// The hero whose turn it is, when this client controls it; else null.
        /// </summary>
        protected static HeroController GetLocalTurnHero()
        {
            TurnManager turnManager = FindObjectOfType<TurnManager>();

            // A scene with no TurnManager gets the same null result as a turn that does not belong
            // to a player hero.
            if (turnManager == null || !turnManager.CurrentTurn.IsPlayerTurn || turnManager.CurrentTurn.HeroGameObject == null)
            {
                return null;
            }

            HeroController hero = turnManager.CurrentTurn.HeroGameObject.GetComponent<HeroController>();

            if (hero == null || !hero.hasAuthority)
            {
                return null;
            }

            return hero;
        }
    }
}
