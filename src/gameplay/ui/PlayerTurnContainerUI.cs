/*
 * Keeps a row of hero turn nodes in step with the TurnManager on this client. When a turn starts,
 * it rebuilds the nodes if their count looks stale, then marks the node whose hero holds the
 * current turn. When a turn ends, it clears the marker on every node. It listens to TurnManager's
 * static events only while this component is enabled.
 */
using com.ixvoto.gameplay.turnmanagement;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.ixvoto.gameplay.ui
{
    public class PlayerTurnContainerUI : MonoBehaviour
    {
        [SerializeField] private GameObject playerTurnContainerPrefab;
        [SerializeField] private GameObject containerObject;

        private void OnEnable()
        {
            TurnManager.ClientTurnStarted += TurnManager_ClientTurnStarted;
            TurnManager.ClientTurnEnded += TurnManager_ClientTurnEnded;
        }


        private void OnDisable()
        {
            TurnManager.ClientTurnStarted -= TurnManager_ClientTurnStarted;
            TurnManager.ClientTurnEnded -= TurnManager_ClientTurnEnded;
        }

        private void TurnEnded()
        {
            NotifyNodesTurnEnded();
        }

        private void TurnStarted()
        {
            TurnManager tm = FindObjectOfType<TurnManager>();
            // Rebuilds unless there is exactly one more turn than there are child nodes. For
            // example, 5 turns with 4 nodes keeps the nodes, while 5 turns with 3 nodes triggers a
            // rebuild.
            if (tm.Turns.Count != (containerObject.transform.childCount + 1))
            {
                RecreateChildrenNodes();
            }

            NotifyNodesTurnStarted();
        }

        private void NotifyNodesTurnEnded()
        {
            foreach (Transform transformChild in containerObject.transform)
            {
                PlayerTurnObjectUI nodeUi = transformChild.GetComponent<PlayerTurnObjectUI>();
                if (nodeUi != null)
                {
                    nodeUi.SetTurnActive(false);
                }
            }
        }

        private void NotifyNodesTurnStarted()
        {
            TurnManager tm = FindObjectOfType<TurnManager>();

            foreach (Transform transformChild in containerObject.transform)
            {
                PlayerTurnObjectUI nodeUi = transformChild.GetComponent<PlayerTurnObjectUI>();
                if (nodeUi != null)
                {
                    // A node is marked only during a player turn whose hero object matches the
                    // node's own hero; a node with no hero always stays unmarked.
                    nodeUi.SetTurnActive(
                        (tm != null)
                        && (tm.CurrentTurn.IsPlayerTurn)
                        && nodeUi != null
                        && nodeUi.GetHeroActor() != null
                        && nodeUi.GetHeroActor().gameObject == tm.CurrentTurn.HeroGameObject);
                }
            }
        }

        private void RecreateChildrenNodes()
        {
            // Unity defers Destroy to the end of the frame, so during this call the old children
            // are still counted and still visited by NotifyNodesTurnStarted.
            foreach (Transform c in containerObject.transform)
            {
                Destroy(c.gameObject);
            }

            TurnManager tm = FindObjectOfType<TurnManager>();

            // Only player turns get a node, created in turn order, and each node starts unmarked
            // until NotifyNodesTurnStarted runs.
            foreach (TurnManager.GameTurn t in tm.Turns)
            {
                if (t.IsPlayerTurn)
                {
                    GameObject node = GameObject.Instantiate(playerTurnContainerPrefab, containerObject.transform);
                    PlayerTurnObjectUI nodeUi = node.GetComponent<PlayerTurnObjectUI>();
                    nodeUi.InitializeActor(t.HeroGameObject);
                    nodeUi.SetTurnActive(false);
                }
            }
        }

        private void TurnManager_ClientTurnEnded(TurnManager.GameTurn turn)
        {
            TurnEnded();
        }

        private void TurnManager_ClientTurnStarted(TurnManager.GameTurn turn)
        {
            TurnStarted();
        }
    }
}
