using System.Collections;
using System.Collections.Generic;
using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.doors;
using com.ixvoto.gameplay.turnmanagement;
using com.ixvoto.gameplay.turnmanagement.turnvalidators;
using com.ixvoto.quest.common;
using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.movement
{
    /// <summary>
    /// Using the generated movement path for each hero determines and creates tiles in the game world for selection.  Server is responsible
    /// for the determining the path available to the client and process accordingly.
    /// </summary>
    public class HeroMovementControl : NetworkBehaviour
    {
        [Tooltip("MovementSelector based Game Object which will be instantiated for each tile.")]
        [SerializeField]
        private MovementSelector movementTriggerTile;
        
        /// <summary>
        /// Connection to the HeroController
        /// </summary>
        private HeroController heroController;
        /// <summary>
        /// Connection to the HeroMovement
        /// </summary>
        private HeroMovement heroMovement;
        /// <summary>
        /// Is it this hero's turn?
        /// </summary>
        private bool turnActive;
        /// <summary>
        /// Movement steps remaining in this hero's turn
        /// </summary>
        private int movementRemaining;
        /// <summary>
        /// Is this hero controller busy because they are already moving.
        /// </summary>
        private bool controllerBusy;
        /// <summary>
        /// Should the tiles be forced refreshed this frame?
        /// </summary>
        private bool forceRefresh;
        
        /// <summary>
        /// Index of Movement Selectors created for the current hero position and movement remaining.  This index
        /// is so we can update the path for these even when the movement dice roll hasn't changed.
        /// </summary>
        private readonly Dictionary<Vector3Int, MovementSelector> movementSelectorMap = new Dictionary<Vector3Int, MovementSelector>();

        /// <summary>
        /// Parent Game Object for all movement selectors.
        /// </summary>
        private GameObject movementTriggerTilesParent;

        /// <summary>
        /// Last movement remaining received - used to determine whether to refresh tiles
        /// </summary>
        private int lastMovementRemaining;

        /// <summary>
        /// Last seen controller busy state - used to determine whether to refresh the tiles
        /// </summary>
        private bool lastControllerBusy;
        
        /// <summary>
        /// Last movement active guard - used to determine whether to refresh the tiles
        /// </summary>
        private bool lastMovementActive;

        /// <summary>
        /// Last to position checked in movement
        /// </summary>
        private Vector3Int lastCheckedPosition;
        
        /// <summary>
        /// Last hovered selector - used to determine when to update the hovered selector path
        /// </summary>
        private Vector3Int lastSelectedMovementSelector = new Vector3Int(-1, -1, -1);
        
        /// <summary>
        /// Currently hovered selector - used to determine when to update the hovered selector path
        /// </summary>
        private Vector3Int selectedMovementSelector = new Vector3Int(-1, -1, -1);
        /// <summary>
        /// Last calculated path - used to determine when to update the hovered selector path
        /// </summary>
        private Queue<Vector3Int> lastPath = new Queue<Vector3Int>();
        
        /// <summary>
        /// Used to cancel movement if something occurs premovement to cancel it.
        /// </summary>
        private bool _cancelMovement;

        /// <summary>
        /// Get any connections used for movement decisions
        /// </summary>
        [ClientCallback]
        private void Awake()
        {
            if (!NetworkClient.active)
            {
                return;
            }

            heroController = GetComponent<HeroController>();
            heroMovement = GetComponent<HeroMovement>();
        }

        /// <summary>
        /// Hook into all event handlers necessary to process movement
        /// </summary>
        private void OnEnable()
        {
            // Door events are raised on the server, which may be running without a client.
            HeroDoorOpener.ServerDoorOpened += HandleServerHeroOpenedDoor;

            if (!NetworkClient.active)
            {
                return;
            }

            HeroTurnManager.ClientTurnStarted += HandleClientTurnStarted;
            HeroTurnManager.ClientTurnEnded += HandleClientTurnEnded;

            HeroController.ClientBusyChanged += HandleClientControllerBusyChanged;
            HeroTurnEvents.ClientEventsUpdated += HeroTurnEvents_ClientEventsUpdated;
        }

        /// <summary>
        /// Unhook from all event handlers.
        /// </summary>
        private void OnDisable()
        {
            // Door events are raised on the server, which may be running without a client.
            HeroDoorOpener.ServerDoorOpened -= HandleServerHeroOpenedDoor;

            if (!NetworkClient.active)
            {
                return;
            }

            HeroTurnManager.ClientTurnStarted -= HandleClientTurnStarted;
            HeroTurnManager.ClientTurnEnded -= HandleClientTurnEnded;

            HeroController.ClientBusyChanged -= HandleClientControllerBusyChanged;
            HeroTurnEvents.ClientEventsUpdated -= HeroTurnEvents_ClientEventsUpdated;
        }


        /// <summary>
        /// Determine whether movement selectors need to be refreshed
        /// </summary>
        [ClientCallback]
        private void Update()
        {
            if (!NetworkClient.active)
            {
                return;
            }

            // Only the owning client builds tiles and handles clicks for this hero.
            if (!hasAuthority)
            {
                return;
            }

            //	Don't process clicks if not player turn or ability not available
            if (!turnActive || movementRemaining == 0 || controllerBusy ||
                !heroController.MovementActive)
            {
                // The busy and guard states are still recorded while idle so the change check in
                // UpdateMovementTiles compares against current values.
                lastControllerBusy = controllerBusy;
                lastMovementActive = heroController.MovementActive;
                // This clears the tiles every idle frame, so nothing stays clickable while it is
                // not this hero's move.
                CleanupUI();
                return;
            }

            UpdateMovementTiles();
            lastControllerBusy = controllerBusy;
            lastMovementActive = heroController.MovementActive;
        }

        /// <summary>
        /// Create parent movement selector.
        /// </summary>
        [ClientCallback]
        public override void OnStartAuthority()
        {
            if (!NetworkClient.active)
            {
                return;
            }

            base.OnStartAuthority();
            // The parent is created only on the authority client. ClearMovementTriggerTiles checks
            // it for null so other clients never touch it.
            movementTriggerTilesParent = new GameObject($"Movement Triggers - {gameObject.name}");
        }

        /// <summary>
        /// Set the hovered selector based on the current mouse position
        /// </summary>
        /// <param name="pos"></param>
        public void MoverHovered(Vector3Int pos)
        {
            selectedMovementSelector = pos;
        }

        /// <summary>
        /// Process the user selecting a movement selector
        /// </summary>
        /// <param name="pos"></param>
        public void MoverSelected(Vector3Int pos)
        {
            // The click uses the last path computed for the hovered tile, so the hover update must
            // already have run for this tile.
            if (lastPath == null)
            {
                return;
            }

            StartCoroutine(ProcessMovement(pos));
        }

        /// <summary>
        /// Check to see if premovement checks indicate this character shouldn't move at all.  This should be
        /// limited to force exiting the quest for hero.
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        private IEnumerator ProcessMovement(Vector3Int pos)
        {
            // Reset first so a refusal from an earlier exit prompt does not cancel this move.
            _cancelMovement = false;

            // Only an ExitDungeon result pauses the move for a confirmation; every other result
            // goes straight on to the path walk below.
            if (FindObjectOfType<QuestBase>()
                    .PremovementHeroCheck(GetComponent<HeroActor>(),
                        Vector3Int.RoundToInt(transform.position), pos)
                    .Type ==
                QuestBase.PremovementHeroCheckResultsType.ExitDungeon)
            {
                yield return StartCoroutine(DisplayExitDungeonMessageBox());
            }

            if (!_cancelMovement)
            {
                // The queue grows one step at a time along the hovered path, so when the clicked
                // tile is reached it holds the path up to and including that tile. For a path A,
                // B, C and a click on B, Move gets A, B.
                Queue<Vector3Int> pathToTile = new Queue<Vector3Int>();
                foreach (Vector3Int step in lastPath)
                {
                    pathToTile.Enqueue(step);
                    if (step == pos)
                    {
                        // The loop does not break here, so if the clicked tile appeared twice in
                        // the path, Move would be called once per match.
                        heroController.Move(pathToTile);
                    }
                }
            }
        }

        /// <summary>
        /// Display the exit dungeon messagebox to the user and wait for an answer.  If they decline the move
        /// movement will be canceled.
        /// </summary>
        private IEnumerator DisplayExitDungeonMessageBox()
        {
            MessageBoxUI messageBoxUI = FindObjectOfType<MessageBoxUI>();
            bool messageBoxClosed = false;
            messageBoxUI.ShowMessage("Exit Dungeon?",
                "This movement will cause you to exit the dungeon and leave this quest.\n\nWould you like to proceed?",
                MessageBoxUI.MessageBoxType.YesNo,
                (answer) =>
                {
                    messageBoxClosed = true;
                    // Anything other than the yes button, including a no or other close, cancels
                    // the move.
                    _cancelMovement = answer != MessageBoxUI.ButtonPressed.yesButton;
                });

            // The coroutine waits on the callback, so ProcessMovement does not read
            // _cancelMovement until the box has closed.
            yield return new WaitUntil(() => messageBoxClosed);
        }

        /// <summary>
        /// Set the hover movement selector to an invalid path.
        /// </summary>
        public void ClearPathSelection()
        {
            selectedMovementSelector = new Vector3Int(-1, -1, -1);
        }


        /// <summary>
        /// Check to see if movement triggers need refreshing, and refresh them if so
        /// </summary>
        [Client]
        private void UpdateMovementTiles()
        {
            if (!NetworkClient.active)
            {
                Debug.LogWarning(
                    "[Client] function 'System.Void com.ixvoto.gameplay.movement.HeroMovementControl::UpdateMovementTiles()' called when client was not active");
                return;
            }

            // The y value is zeroed so that height changes while moving do not count as a new
            // position and rebuild the tiles.
            Vector3Int currentPosition = Vector3Int.RoundToInt(transform.position);
            currentPosition.y = 0;

            // Any change in dice left, grid position, busy state or movement guard, or a door
            // opened, rebuilds every selector.
            if (movementRemaining != lastMovementRemaining || currentPosition != lastCheckedPosition ||
                heroController.Busy != lastControllerBusy || heroController.MovementActive != lastMovementActive ||
                forceRefresh)
            {
                lastMovementRemaining = movementRemaining;
                lastCheckedPosition = currentPosition;
                // Resetting the last hover forces the path highlight below to be redrawn on the
                // freshly built tiles.
                lastSelectedMovementSelector = new Vector3Int(-1, -1, -1);
                CreateNewMovementTriggerTiles();
                forceRefresh = false;
            }


            if (lastSelectedMovementSelector != selectedMovementSelector)
            {
                lastSelectedMovementSelector = selectedMovementSelector;

                // Every selector first goes back to showing the destination marker, then only the
                // tiles on the hovered path are switched to the path marker.
                foreach (KeyValuePair<Vector3Int, MovementSelector> selector in movementSelectorMap)
                {
                    selector.Value.SetPath(false);
                }

                // A hover of (-1,-1,-1) or of a tile that is not reachable clears the highlight
                // and leaves lastPath unchanged.
                if (movementSelectorMap.ContainsKey(selectedMovementSelector))
                {
                    lastPath = heroMovement.GetPathToCell(selectedMovementSelector);
                    foreach (Vector3Int position in lastPath)
                    {
                        // Path steps without a selector, such as the hero's own tile, are skipped.
                        if (movementSelectorMap.ContainsKey(position))
                        {
                            movementSelectorMap[position].SetPath(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates movement triggers for each available legal movement.
        /// </summary>
        [Client]
        private void CreateNewMovementTriggerTiles()
        {
            if (!NetworkClient.active)
            {
                Debug.LogWarning(
                    "[Client] function 'System.Void com.ixvoto.gameplay.movement.HeroMovementControl::CreateNewMovementTriggerTiles()' called when client was not active");
                return;
            }

            ClearMovementTriggerTiles();

            foreach (Vector3Int position in heroMovement.GetAllowedMovementDestinations(lastMovementRemaining))
            {
                MovementSelector selector = CreateNewMovementTriggerTile(position);
                // Add throws if a position is already in the map, so the destinations returned
                // must not repeat.
                movementSelectorMap.Add(position, selector);
            }
        }

        /// <summary>
        /// Create the movement trigger in the game world at the specified location.
        /// </summary>
        /// <param name="position"></param>
        private MovementSelector CreateNewMovementTriggerTile(Vector3Int position)
        {
            MovementSelector newMovementSelector = Instantiate(movementTriggerTile, position,
                Quaternion.identity, movementTriggerTilesParent.transform);
            // Hover and click on each tile report its rounded position back to this component.
            newMovementSelector.RegisterNotificationHandlers(MoverHovered, MoverSelected);

            return newMovementSelector;
        }

        /// <summary>
        /// Clean up any UI by just removing movement triggers.
        /// </summary>
        [Client]
        private void CleanupUI()
        {
            if (!NetworkClient.active)
            {
                Debug.LogWarning(
                    "[Client] function 'System.Void com.ixvoto.gameplay.movement.HeroMovementControl::CleanupUI()' called when client was not active");
                return;
            }

            ClearMovementTriggerTiles();
        }

        /// <summary>
        /// Clear movement triggers by simply destroying them.
        /// </summary>
        [Client]
        private void ClearMovementTriggerTiles()
        {
            if (!NetworkClient.active)
            {
                Debug.LogWarning(
                    "[Client] function 'System.Void com.ixvoto.gameplay.movement.HeroMovementControl::ClearMovementTriggerTiles()' called when client was not active");
                return;
            }

            // The map is emptied before the objects are destroyed, so lookups stop at once even
            // though the objects persist until frame end.
            movementSelectorMap.Clear();

            // Unity Destroy won't actually destroy the top level objects right away - it goes into some destroy queue
            // The foreach would iterate over the object even though it's been flag to be Destroyed.
            if (movementTriggerTilesParent != null)
            {
                foreach (Transform movementTile in movementTriggerTilesParent.transform)
                {
                    Destroy(movementTile.gameObject);
                }
            }
        }

        /// <summary>
        /// Handle the event from the hero controller indicating it is busy with an action.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="isBusy"></param>
        [Client]
        private void HandleClientControllerBusyChanged(HeroController sender, bool isBusy)
        {
            if (!NetworkClient.active)
            {
                Debug.LogWarning(
                    "[Client] function 'System.Void com.ixvoto.gameplay.movement.HeroMovementControl::HandleClientControllerBusyChanged(com.ixvoto.gameplay.characters.HeroController,System.Boolean)' called when client was not active");
                return;
            }

            // The event is static and fires for every hero, so only the event for this hero's
            // actor is kept.
            if (sender.GetComponent<HeroActor>() == GetComponent<HeroActor>())
            {
                controllerBusy = isBusy;
            }
        }

        /// <summary>
        /// Handle HeroTurnEvents update event - this event is sent when turn event statistics are modified.  The only
        /// one we care about is the one to change the movement steps remaining.
        /// </summary>
        /// <param name="sender"></param>
        [Client]
        private void HeroTurnEvents_ClientEventsUpdated(HeroTurnEvents sender)
        {
            if (!NetworkClient.active)
            {
                Debug.LogWarning(
                    "[Client] function 'System.Void com.ixvoto.gameplay.movement.HeroMovementControl::HeroTurnEvents_ClientEventsUpdated(com.ixvoto.gameplay.turnmanagement.HeroTurnEvents)' called when client was not active");
                return;
            }


            if (sender.gameObject == gameObject)
            {
                // The remaining steps are read again whenever this hero's turn events change, so
                // spent steps shrink the tile range.
                movementRemaining = GetMovementRemainingTurnValidator.GetMovementStepsRemaining(gameObject);
            }
        }

        /// <summary>
        /// Process a refresh on the next update due to a door opening event.
        /// </summary>
        /// <param name="door"></param>
        [TargetRpc]
        private void RpcHandleClientHeroOpenedDoor(Door door)
        {
            // A door changes which tiles can be reached even though position and dice stay the
            // same, so the next Update rebuilds.
            forceRefresh = true;
        }

        /// <summary>
        /// Handle the server side door opened event and send a refresh event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="door"></param>
        [Server]
        private void HandleServerHeroOpenedDoor(HeroDoorOpener sender, Door door)
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning(
                    "[Server] function 'System.Void com.ixvoto.gameplay.movement.HeroMovementControl::HandleServerHeroOpenedDoor(com.ixvoto.gameplay.doors.HeroDoorOpener,com.ixvoto.gameplay.doors.Door)' called when server was not active");
                return;
            }

            // The server hears door events for all heroes and tells only the owning client of this
            // hero to rebuild tiles.
            if (sender.GetComponent<HeroActor>() == GetComponent<HeroActor>())
            {
                RpcHandleClientHeroOpenedDoor(door);
            }
        }

        [Client]
        private void HandleClientTurnStarted(HeroTurnManager sender)
        {
            if (!NetworkClient.active)
            {
                Debug.LogWarning(
                    "[Client] function 'System.Void com.ixvoto.gameplay.movement.HeroMovementControl::HandleClientTurnStarted(com.ixvoto.gameplay.turnmanagement.HeroTurnManager)' called when client was not active");
                return;
            }

            // Turn events are broadcast for all heroes, so the actor is compared to take only this
            // hero's turn.
            if (sender.GetComponent<HeroActor>() == GetComponent<HeroActor>())
            {
                turnActive = true;
            }
        }

        [Client]
        private void HandleClientTurnEnded(HeroTurnManager sender)
        {
            if (!NetworkClient.active)
            {
                Debug.LogWarning(
                    "[Client] function 'System.Void com.ixvoto.gameplay.movement.HeroMovementControl::HandleClientTurnEnded(com.ixvoto.gameplay.turnmanagement.HeroTurnManager)' called when client was not active");
                return;
            }

            if (sender.GetComponent<HeroActor>() == GetComponent<HeroActor>())
            {
                turnActive = false;
            }
        }
    }
}
