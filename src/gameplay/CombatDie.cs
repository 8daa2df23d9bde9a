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
    }
}
