using System.Linq;
using UnityEngine;

namespace com.ixvoto.gameplay
{
    /// <summary>
    /// The six-sided combat die: three skulls, two white shields, one black shield.
    /// </summary>
    public static class CombatDie
    {
        /// <summary>
        /// Sent over the network by its int value, so the order must stay.
        /// </summary>
        public enum Faces
        {
            Skull,
            WhiteShield,
            BlackShield
        }

        public static Faces Roll()
        {
            int face = Random.Range(0, 6);

            if (face < 3)
            {
                return Faces.Skull;
            }

            return face < 5 ? Faces.WhiteShield : Faces.BlackShield;
        }

        public static Faces[] Roll(int dice)
        {
            Faces[] faces = new Faces[dice];

            for (int i = 0; i < dice; i++)
            {
                faces[i] = Roll();
            }

            return faces;
        }

        /// <summary>
        /// Skulls of the attack roll less the defending shields of the defend roll, never below 0.
        /// </summary>
        public static int RollDamage(int attackDice, int defendDice, Faces shield, out Faces[] attackRoll, out Faces[] defendRoll)
        {
            attackRoll = Roll(attackDice);
            defendRoll = Roll(defendDice);

            return Mathf.Max(0, attackRoll.Count(face => face == Faces.Skull) - defendRoll.Count(face => face == shield));
        }

        public static void LogAttack(string attacker, string defender, Faces[] attackRoll, Faces[] defendRoll)
        {
            Debug.Log($"{attacker} attacks {defender}: {string.Join(", ", attackRoll)} against {string.Join(", ", defendRoll)}");
        }
    }
}
