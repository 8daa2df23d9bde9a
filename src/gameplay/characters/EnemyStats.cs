/*
 * Holds an enemy's networked combat stats. Inspector values are copied into Mirror SyncVars when
 * the server starts. Each stat has a server setter that ignores unchanged values and raises a
 * static server event, and a SyncVar hook that raises the matching static client event when a
 * client receives a change. Health starts equal to body points and is lowered by TakeDamage, which
 * at zero plays a death sound on clients and destroys the object one second later.
 */
using com.ixvoto.menu.common;
using Mirror;
using System;
using UnityEngine;

namespace com.ixvoto.gameplay.characters
{
    public class EnemyStats : NetworkBehaviour
    {
        [SerializeField] private int movement = default;
        [SerializeField] private int attackDice = default;
        [SerializeField] private int defenseDice = default;
        [SerializeField] private int bodyPoints = default;
        [SerializeField] private int mindPoints = default;
        [SerializeField] private AudioClip deathAudio = default;

        private SoundEffectPlayer soundEffectPlayer;

        private void Awake()
        {
            // Found by type in the scene; RpcEnemyDying uses it to play the death sound.
            soundEffectPlayer = FindObjectOfType<SoundEffectPlayer>();
        }

        #region Server
        public override void OnStartServer()
        {
            base.OnStartServer();
            // Each value goes through its setter so server events fire and the SyncVars replicate;
            // a value equal to the current one, such as 0 when the inspector value is 0, raises no
            // event.
            ServerSetMovement(movement);
            ServerSetAttackDice(attackDice);
            ServerSetDefendDice(defenseDice);
            ServerSetBodyPoints(bodyPoints);
            ServerSetMindPoints(mindPoints);
            // Health begins full, equal to the inspector body points; TakeDamage later uses
            // BodyPoints as its upper bound.
            ServerSetHealth(bodyPoints);
        }
        #endregion

        #region Movement
        /// <summary>
        /// The hook runs on clients when the synced value changes and forwards the new value to
        /// ClientMovementUpdated listeners; the other stat regions follow the same pattern.
        /// </summary>
        [SyncVar(hook = nameof(ClientMovementUpdateHandler))]
        private int _movement;

        /// <summary>
        /// Static events are shared by every enemy, so subscribers tell enemies apart by the
        /// EnemyStats argument.
        /// </summary>
        public static event Action<EnemyStats, int> ServerMovementUpdated;
        public static event Action<EnemyStats, int> ClientMovementUpdated;

        public int Movement => _movement;

        public void ServerSetMovement(int qty)
        {
            if (qty == _movement) { return; }

            _movement = qty;
            ServerMovementUpdated?.Invoke(this, qty);
        }

        private void ClientMovementUpdateHandler(int oldVal, int newVal)
        {
            ClientMovementUpdated?.Invoke(this, newVal);
        }
        #endregion

        #region Attack
        [SyncVar(hook = nameof(ClientAttackDiceUpdateHandler))]
        private int _attackDice;

        public static event Action<EnemyStats, int> ServerAttackDiceUpdated;
        public static event Action<EnemyStats, int> ClientAttackDiceUpdated;

        public int AttackDice => _attackDice;

        public void ServerSetAttackDice(int qty)
        {
            if (qty == _attackDice) { return; }

            _attackDice = qty;
            ServerAttackDiceUpdated?.Invoke(this, qty);
        }

        private void ClientAttackDiceUpdateHandler(int oldVal, int newVal)
        {
            ClientAttackDiceUpdated?.Invoke(this, newVal);
        }
        #endregion

        #region Defend
        [SyncVar(hook = nameof(ClientDefendDiceUpdateHandler))]
        private int _defendDice;

        public static event Action<EnemyStats, int> ServerDefendDiceUpdated;
        public static event Action<EnemyStats, int> ClientDefendDiceUpdated;

        public int DefendDice => _defendDice;

        public void ServerSetDefendDice(int qty)
        {
            if (qty == _defendDice) { return; }

            _defendDice = qty;
            ServerDefendDiceUpdated?.Invoke(this, qty);
        }

        private void ClientDefendDiceUpdateHandler(int oldVal, int newVal)
        {
            ClientDefendDiceUpdated?.Invoke(this, newVal);
        }
        #endregion

        #region Body
        [SyncVar(hook = nameof(ClientBodyPointsUpdateHandler))]
        private int _bodyPoints;

        public static event Action<EnemyStats, int> ServerBodyPointsUpdated;
        public static event Action<EnemyStats, int> ClientBodyPointsUpdated;

        public int BodyPoints => _bodyPoints;

        public void ServerSetBodyPoints(int qty)
        {
            if (qty == _bodyPoints) { return; }

            _bodyPoints = qty;
            ServerBodyPointsUpdated?.Invoke(this, qty);
        }

        private void ClientBodyPointsUpdateHandler(int oldVal, int newVal)
        {
            ClientBodyPointsUpdated?.Invoke(this, newVal);
        }
        #endregion

        #region Mind
        [SyncVar(hook = nameof(ClientMindPointsUpdateHandler))]
        private int _mindPoints;

        public static event Action<EnemyStats, int> ServerMindPointsUpdated;
        public static event Action<EnemyStats, int> ClientMindPointsUpdated;

        public int MindPoints => _mindPoints;

        public void ServerSetMindPoints(int qty)
        {
            if (qty == _mindPoints) { return; }

            _mindPoints = qty;
            ServerMindPointsUpdated?.Invoke(this, qty);
        }

        private void ClientMindPointsUpdateHandler(int oldVal, int newVal)
        {
            ClientMindPointsUpdated?.Invoke(this, newVal);
        }
        #endregion

        #region Health
        [SyncVar(hook = nameof(ClientHealthUpdateHandler))]
        private int _health;

        public static event Action<EnemyStats, int> ServerHealthUpdated;
        public static event Action<EnemyStats, int> ClientHealthUpdated;

        public int Health => _health;

        public void ServerSetHealth(int qty)
        {
            if (qty == _health) { return; }

            _health = qty;
            ServerHealthUpdated?.Invoke(this, qty);
        }

        private void ClientHealthUpdateHandler(int oldVal, int newVal)
        {
            ClientHealthUpdated?.Invoke(this, newVal);
        }
        #endregion
        [Server]
        public void TakeDamage(int damageAmount)
        {
            // Clamps to the range 0 to BodyPoints: with Health 3, BodyPoints 4 and damage 5 the
            // result is 0; with damage -3 the result is capped at 4.
            var newHealthValue = Mathf.Clamp(Health - damageAmount, 0, BodyPoints);

            ServerSetHealth(newHealthValue);

            // At zero, the death sound plays on clients first, then Die runs after one second;
            // Invoke finds Die by its name string, so renaming the method breaks the delayed
            // destroy.
            if (newHealthValue == 0)
            {
                RpcEnemyDying();
                Invoke("Die", 1f);
            }
        }

        [ClientRpc]
        private void RpcEnemyDying()
        {
            // Runs on each client with the SoundEffectPlayer that client found in Awake.
            soundEffectPlayer.PlayAudio(deathAudio);
        }

        [Server]
        private void Die()
        {
            // Destroying through NetworkServer removes the object on the server and on all
            // clients.
            NetworkServer.Destroy(gameObject);
        }

    }
}
