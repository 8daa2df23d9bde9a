using System.Linq;
using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.turnmanagement;
using com.ixvoto.gameplay.turnmanagement.turnevents;
using Mirror;
using UnityEngine;

namespace com.ixvoto.gameplay.traps
{
    /// <summary>
    /// A trap on one board cell (collider tagged Trap), hidden until found. A hero entering the
    /// cell sets it off once; then its collider is off and it stays shown.
    /// </summary>
    public class SearchableTrap : NetworkBehaviour
    {
        public enum TrapType
        {
            Pit,
            Spear,
            FallingRock
        }

        [SerializeField]
        private TrapType trapType = TrapType.Pit;

        [SyncVar(hook = nameof(ClientHiddenUpdateHandler))]
        private bool hidden = true;

        [SyncVar(hook = nameof(ClientSpentUpdateHandler))]
        private bool spent = false;

        private Collider trapCollider;
        private MeshRenderer trapRenderer;

        private void Awake()
        {
            trapCollider = GetComponentInChildren<Collider>();
            trapRenderer = GetComponentInChildren<MeshRenderer>();
        }

        private void Start()
        {
            ApplyState();
        }

        /// <summary>
        /// Pit: 1 damage. Spear: one combat die, 1 damage on a skull. Falling rock: three combat
        /// dice, 1 damage a skull. Characters without HeroStats are not hurt.
        /// </summary>
        [Server]
        public void ServerTriggerTrap(GameObject character)
        {
            HeroStats heroStats = character.GetComponent<HeroStats>();
            HeroTurnEvents heroTurnEvents = character.GetComponent<HeroTurnEvents>();

            if (heroStats == null)
            {
                return;
            }

            switch (trapType)
            {
                case TrapType.Pit:
                    heroStats.TakeDamage(1);
                    heroTurnEvents.AddEvent(new TriggerPitTrapEvent());
                    Debug.Log("Pit trap! 1 damage taken.");
                    break;
                case TrapType.Spear:
                    int spearDamage = RollSkulls(1);
                    heroStats.TakeDamage(spearDamage);
                    heroTurnEvents.AddEvent(new TriggerSpearTrapEvent(spearDamage));
                    Debug.Log($"Spear trap! {spearDamage} damage taken.");
                    break;
                case TrapType.FallingRock:
                    int rockDamage = RollSkulls(3);
                    heroStats.TakeDamage(rockDamage);
                    heroTurnEvents.AddEvent(new TriggerFallingRockTrapEvent());
                    Debug.Log($"Falling rock trap! {rockDamage} damage taken.");
                    break;
            }

            spent = true;
            hidden = false;
            // Applied at once so the server's board tests no longer see the trap.
            ApplyState();
        }

        [Server]
        public void ServerReveal()
        {
            hidden = false;
            ApplyState();
        }

        private static int RollSkulls(int diceCount)
        {
            return CombatDie.Roll(diceCount).Count(face => face == CombatDie.Faces.Skull);
        }

        private void ClientHiddenUpdateHandler(bool oldVal, bool newVal)
        {
            ApplyState();
        }

        private void ClientSpentUpdateHandler(bool oldVal, bool newVal)
        {
            ApplyState();
        }

        private void ApplyState()
        {
            trapCollider.enabled = !spent;
            trapRenderer.enabled = !hidden;
        }
    }
}
