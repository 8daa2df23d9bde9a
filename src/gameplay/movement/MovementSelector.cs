using UnityEngine;

namespace com.ixvoto.gameplay.movement
{
    /// <summary>
    /// A movement selector is displayed for each available movement tile for the character.  When the mouse hovers over
    /// the tile it will show the optimal path to it on the same tile.  When the user selects the tile it will instruct
    /// the character to generate with that tiles corresponding path.
    /// </summary>
    public class MovementSelector : MonoBehaviour, IRaycastable
    {
        [Tooltip("Game Sub-Object which will be enabled as a display of the movement destination display")]
        [SerializeField]
        private GameObject movementDisplay;
        
        [Tooltip("Game Sub-Object which will be enabled as a display of the movement path display")]
        [SerializeField]
        private GameObject pathDisplay;

        public delegate void PositionNotificationDelegate(Vector3Int location);

        /// <summary>
        /// Reference to connection with HeroMovementControl
        /// </summary>
        private HeroMovementControl heroMovementControl;

        /// <summary>
        /// Mouse was still in a tile the last frame check.
        /// </summary>
        private bool inSelection;
        
        /// <summary>
        /// Frame identifier for the last time the mouse was still in the tile.
        /// </summary>
        private int selectionTick;
        
        /// <summary>
        /// Handler for object hovered over.
        /// </summary>
        private PositionNotificationDelegate moverHovered;
        
        /// <summary>
        /// Handler for object selected.
        /// </summary>
        private PositionNotificationDelegate moverSelected;

        /// <summary>
        /// The owner of this instance calls this to connect method handlers to the movement selector.
        /// </summary>
        /// <param name="objectHovered"></param>
        /// <param name="objectSelected"></param>
        public void RegisterNotificationHandlers(PositionNotificationDelegate objectHovered,
            PositionNotificationDelegate objectSelected)
        {
            moverHovered = objectHovered;
            moverSelected = objectSelected;
            // The hover handler belongs to the owning HeroMovementControl, which LateUpdate tells
            // when the mouse leaves this tile.
            heroMovementControl = objectHovered?.Target as HeroMovementControl;
        }

        /// <summary>
        /// Handle mouse over and click events.
        /// </summary>
        private bool HandleMouse()
        {
            // A click on the frame of the press selects. On every other frame over the tile, it
            // reports a hover.
            if (Input.GetMouseButtonDown(0) && moverSelected != null)
            {
                moverSelected(Vector3Int.RoundToInt(transform.position));
            }
            else if(moverHovered != null)
            {
                moverHovered(Vector3Int.RoundToInt(transform.position));
            }
            inSelection = true;
            // The frame number lets LateUpdate tell when a frame has passed without this tile
            // being hit by the raycast.
            selectionTick = Time.frameCount;

            return true;
        }

        /// <summary>
        /// Detect when the mouse has moved away from this object
        /// </summary>
        private void LateUpdate()
        {
            // If no raycast reached this tile this frame, the mouse has left it and the hover
            // selection is cleared.
            if (inSelection && selectionTick != Time.frameCount)
            {
                if (heroMovementControl != null)
                {
                    heroMovementControl.ClearPathSelection();
                }

                inSelection = false;
            }
        }

        /// <summary>
        /// Sets or clears the appropriate movement trigger display.
        /// </summary>
        /// <param name="isPath"></param>
        public void SetPath(bool isPath)
        {
            // Exactly one of the two markers is shown at a time.
            movementDisplay.SetActive(!isPath);
            pathDisplay.SetActive(isPath);
        }

        /// <summary>
        /// Only active movement selectors will handle movement user raycasting.
        /// </summary>
        /// <returns></returns>
        public bool HandleRaycast()
        {
            // A disabled selector returns false so the raycast handler can go on to other targets.
            if (!enabled)
            {
                return false;
            }

            return HandleMouse();
        }
    }
}
