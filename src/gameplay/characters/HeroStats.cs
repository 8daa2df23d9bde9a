/*
 * Holds a hero's dice counts, body and mind points and health as Mirror SyncVars that only the
 * server writes. Each stat has a server setter that raises a static server event when the value
 * changes, and a SyncVar hook that raises the matching static client event. Because the events are
 * static, one listener hears every hero and receives the sender first. On server start the stats
 * are seeded and the dice are derived from the Equipment component, which is read again whenever
 * it reports a change. TakeDamage lowers health within bounds and, at zero, disables the hero's
 * colliders and renderers.
 */
using com.ixvoto.common.types;
using com.ixvoto.gameplay.inventory;
using Mirror;
using System;
using UnityEngine;

namespace com.ixvoto.gameplay.characters
{
    public class HeroStats : NetworkBehaviour
    {
        [ServerCallback]
        void OnEnable()
        {
            if (!NetworkServer.active) return;

            Equipment equipment = GetComponent<Equipment>();
            // A hero without Equipment skips the subscription and keeps its seeded dice.
            if (equipment == null) return;

            equipment.ServerEquipmentUpdated += UpdateFromEquipment;
        }

        [ServerCallback]
        void OnDisable()
        {
            if (!NetworkServer.active) return;

            Equipment equipment = GetComponent<Equipment>();
            if (equipment == null) return;

            // Unsubscribing pairs with OnEnable, so a disabled hero stops reacting and a
            // re-enabled one is not subscribed twice.
            equipment.ServerEquipmentUpdated -= UpdateFromEquipment;
        }

        #region movementDice
        public static event Action<HeroStats, int> ServerMovementDiceUpdated;
        public static event Action<HeroStats, int> ClientMovementDiceUpdated;
        /// <summary>
        /// Mirror calls the hook on clients when the synced value changes; it only forwards the new
        /// value to the static client event.
        /// </summary>
        [SyncVar(hook = nameof(ClientMovementDiceUpdateHandler))]
        private int _movementDice = 0;
        public int MovementDice => _movementDice;

        public void ServerSetMovementDice(int qty)
        {
            // An unchanged value returns early, so the server event fires only on a real change.
            if (qty == _movementDice) return;
            _movementDice = qty;
            ServerMovementDiceUpdated?.Invoke(this, qty);
        }

        private void ClientMovementDiceUpdateHandler(int oldVal, int newVal)
        {
            ClientMovementDiceUpdated?.Invoke(this, newVal);
        }

        #endregion movementDice

        #region attackDice
        public static event Action<HeroStats, int> ServerAttackDiceUpdated;
        public static event Action<HeroStats, int> ClientAttackDiceUpdated;
        [SyncVar(hook = nameof(ClientAttackDiceUpdateHandler))]
        private int _attackDice = 0;
        public int AttackDice => _attackDice;

        public void ServerSetAttackDice(int qty)
        {
            if (qty == _attackDice) return;
            _attackDice = qty;
            ServerAttackDiceUpdated?.Invoke(this, qty);
        }

        private void ClientAttackDiceUpdateHandler(int oldVal, int newVal)
        {
            ClientAttackDiceUpdated?.Invoke(this, newVal);
        }

        #endregion attackDice

        #region defendDice
        public static event Action<HeroStats, int> ServerDefendDiceUpdated;
        public static event Action<HeroStats, int> ClientDefendDiceUpdated;
        [SyncVar(hook = nameof(ClientDefendDiceUpdateHandler))]
        private int _defendDice = 0;
        public int DefendDice => _defendDice;

        public void ServerSetDefendDice(int qty)
        {
            if (qty == _defendDice) return;
            _defendDice = qty;
            ServerDefendDiceUpdated?.Invoke(this, qty);
        }

        private void ClientDefendDiceUpdateHandler(int oldVal, int newVal)
        {
            ClientDefendDiceUpdated?.Invoke(this, newVal);
        }
        #endregion defendDice

        #region bodyPoints
        public static event Action<HeroStats, int> ServerBodyPointsUpdated;
        public static event Action<HeroStats, int> ClientBodyPointsUpdated;
        [SyncVar(hook = nameof(ClientBodyPointsUpdateHandler))]
        private int _bodyPoints = 0;
        public int BodyPoints => _bodyPoints;

        public void ServerSetBodyPoints(int qty)
        {
            if (qty == _bodyPoints) return;
            _bodyPoints = qty;
            ServerBodyPointsUpdated?.Invoke(this, qty);
        }

        private void ClientBodyPointsUpdateHandler(int oldVal, int newVal)
        {
            ClientBodyPointsUpdated?.Invoke(this, newVal);
        }
        #endregion bodyPoints

        #region mindPoints
        public static event Action<HeroStats, int> ServerMindPointsUpdated;
        public static event Action<HeroStats, int> ClientMindPointsUpdated;
        [SyncVar(hook = nameof(ClientMindPointsUpdateHandler))]
        private int _mindPoints = 0;
        public int MindPoints => _mindPoints;

        public void ServerSetMindPoints(int qty)
        {
            if (qty == _mindPoints) return;
            _mindPoints = qty;
            ServerMindPointsUpdated?.Invoke(this, qty);
        }

        private void ClientMindPointsUpdateHandler(int oldVal, int newVal)
        {
            ClientMindPointsUpdated?.Invoke(this, newVal);
        }
        #endregion mindPoints

        #region health
        public static event Action<HeroStats, int> ServerHealthUpdated;
        public static event Action<HeroStats, int> ClientHealthUpdated;
        [SyncVar(hook = nameof(ClientHealthUpdateHandler))]
        private int _health = 0;
        public int Health => _health;

        public void ServerSetHealth(int qty)
        {
            if (qty == _health) return;
            _health = qty;
            ServerHealthUpdated?.Invoke(this, qty);
        }

        private void ClientHealthUpdateHandler(int oldVal, int newVal)
        {
            ClientHealthUpdated?.Invoke(this, newVal);
        }
        #endregion health

        [Server]
        public void TakeDamage(int damageAmount)
        {
            // The guard repeats the Server attribute's check at runtime: off the server it logs a
            // warning and returns without changing health.
            if (!NetworkServer.active)
            {
                Debug.LogWarning("[Server] function 'System.Void com.ixvoto.gameplay.characters.HeroStats::TakeDamage(System.Int32)' called when server was not active"); return;
            }
            // Health is clamped between 0 and BodyPoints: with 8 body points and 5 health, 3
            // damage gives 2, 7 damage gives 0, and -5 damage heals only up to 8.
            int newHealth = Mathf.Clamp(Health - damageAmount, 0, BodyPoints);
            ServerSetHealth(newHealth);

            // Die runs every time the result is zero, including for a hero that is already at
            // zero.
            if (newHealth == 0)
            {
                Die();
            }
        }

        [Server]
        private void Die()
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning("[Server] function 'System.Void com.ixvoto.gameplay.characters.HeroStats::Die()' called when server was not active"); return;
            }
            // GetComponentsInChildren includes this object's own components; turning colliders and
            // renderers off removes collision and drawing without destroying the object or
            // resetting stats.
            BoxCollider[] childCollider = GetComponentsInChildren<BoxCollider>();
            if (childCollider != null)
            {
                foreach (BoxCollider boxCollider in childCollider)
                {
                    boxCollider.enabled = false;
                }
            }

            MeshRenderer[] meshRenderer = GetComponentsInChildren<MeshRenderer>();
            if (meshRenderer != null)
            {
                foreach (MeshRenderer mesh in meshRenderer)
                {
                    mesh.enabled = false;
                }
            }
        }

        [Server]
        private void UpdateFromEquipment()
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning("[Server] function 'System.Void com.ixvoto.gameplay.characters.HeroStats::UpdateFromEquipment()' called when server was not active"); return;
            }
            Equipment equipment = GetComponent<Equipment>();
            if (equipment == null) return;

            // Each dice count has a floor: attack and defend never drop below 1, and movement
            // never drops below GameConstants.MIN_MOVEMENT_DICE_AMOUNT, so equipment that reports
            // 0 attack still gives 1.
            ServerSetAttackDice(Mathf.Max(1, equipment.GetAttackDice()));
            ServerSetDefendDice(Mathf.Max(1, equipment.GetDefendDice()));
            ServerSetMovementDice(Mathf.Max(GameConstants.MIN_MOVEMENT_DICE_AMOUNT, equipment.GetMovementDice()));
        }

        [Server]
        private void ServerInitializeState(HeroType heroType)
        {
            if (!NetworkServer.active)
            {
                Debug.LogWarning("[Server] function 'System.Void com.ixvoto.gameplay.characters.HeroStats::ServerInitializeState(com.ixvoto.common.types.HeroType)' called when server was not active"); return;
            }
            // The fields are written directly, bypassing the setters, so no server events fire for
            // these starting values; body points and health start equal, which makes 8 the cap
            // that TakeDamage clamps to.
            _bodyPoints = 8;
            _health = 8;
            _mindPoints = 2;

            // Dice come only from equipment, with their floors applied.
            UpdateFromEquipment();
        }

        public override void OnStartServer()
        {
            // Needs a HeroActor on the same object; the server seeds stats here when it starts
            // this object.
            HeroType heroType = GetComponent<HeroActor>().HeroType;
            ServerInitializeState(heroType);
        }
    }
}
