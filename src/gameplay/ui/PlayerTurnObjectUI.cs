/*
 * Displays one hero's portrait, name and stats as a node in the turn row. InitializeActor binds
 * the node to a hero object and fills in the photo, the name and the stat lines. While the node is
 * enabled, it listens to HeroStats' static update events, which fire for every hero. Each handler
 * redraws only when the sender is the bound HeroStats. SetTurnActive toggles the highlight that
 * the container uses to show whose turn it is.
 */
using com.ixvoto.common.types;
using com.ixvoto.gameplay.characters;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.ixvoto.gameplay.ui
{
    public class PlayerTurnObjectUI : MonoBehaviour
    {
        [SerializeField] private Texture2D barbarianPhoto;
        [SerializeField] private Texture2D dwarfPhoto;
        [SerializeField] private Texture2D elfPhoto;
        [SerializeField] private Texture2D wizardPhoto;

        [SerializeField] private RawImage heroPhotoImage;
        [SerializeField] private TMP_Text heroNameText;

        [SerializeField] private TMP_Text attackDiceText;
        [SerializeField] private TMP_Text defendDiceText;

        [SerializeField] private TMP_Text mindPointsText;
        [SerializeField] private TMP_Text bodyPointsText;

        [SerializeField] private GameObject activeTurnDisplay;
        /// <summary>
        /// Stays null until InitializeActor receives a hero. Until then GetHeroActor returns null,
        /// and every stat event is ignored because no sender matches.
        /// </summary>
        HeroStats heroStats;

        public void InitializeActor(GameObject heroGameObject)
        {
            // A null hero leaves the node blank and unbound.
            if (heroGameObject == null)
            {
                return;
            }

            // The hero object must carry both HeroStats and HeroActor, because the stat lines,
            // photo and name read from them directly.
            heroStats = heroGameObject.GetComponent<HeroStats>();
            SetHeroPhoto(heroGameObject.GetComponent<HeroActor>().HeroType);
            SetHeroName(heroGameObject.GetComponent<HeroActor>().HeroName);
            UpdateHeroStats();
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable means the static events never reach a
        /// disabled or destroyed node.
        /// </summary>
        private void OnEnable()
        {
            HeroStats.ClientAttackDiceUpdated += HeroStats_ClientAttackDiceUpdated;
            HeroStats.ClientDefendDiceUpdated += HeroStats_ClientDefendDiceUpdated;
            HeroStats.ClientBodyPointsUpdated += HeroStats_ClientBodyPointsUpdated;
            HeroStats.ClientMindPointsUpdated += HeroStats_ClientMindPointsUpdated;
            HeroStats.ClientHealthUpdated += HeroStats_ClientHealthUpdated;
        }



        private void OnDisable()
        {
            HeroStats.ClientAttackDiceUpdated -= HeroStats_ClientAttackDiceUpdated;
            HeroStats.ClientDefendDiceUpdated -= HeroStats_ClientDefendDiceUpdated;
            HeroStats.ClientBodyPointsUpdated -= HeroStats_ClientBodyPointsUpdated;
            HeroStats.ClientMindPointsUpdated -= HeroStats_ClientMindPointsUpdated;
            HeroStats.ClientHealthUpdated -= HeroStats_ClientHealthUpdated;
        }



        /// <summary>
        /// Redraws all four lines on any single change. The body line shows health over BodyPoints,
        /// so Health 3 with BodyPoints 8 reads "Body: 3/8".
        /// </summary>
        void UpdateHeroStats()
        {
            attackDiceText.text = string.Format("Attack Dice: {0}", heroStats.AttackDice);
            defendDiceText.text = string.Format("Defend Dice: {0}", heroStats.DefendDice);
            mindPointsText.text = string.Format("Mind: {0}", heroStats.MindPoints);
            bodyPointsText.text = string.Format("Body: {0}/{1}", heroStats.Health, heroStats.BodyPoints);
        }

        /// <summary>
        /// The hero is looked up on the bound HeroStats' object each time rather than stored.
        /// </summary>
        public HeroActor GetHeroActor()
        {
            if (heroStats != null)
            {
                return heroStats.GetComponent<HeroActor>();
            }

            return null;
        }
        public void SetTurnActive(bool isActiveTurn)
        {
            activeTurnDisplay.SetActive(isActiveTurn);
        }

        void SetHeroName(string heroName)
        {
            heroNameText.text = heroName;
        }

        void SetHeroPhoto(HeroType heroType)
        {
            // A hero type not listed here leaves the portrait texture unchanged.
            switch (heroType)
            {
                case HeroType.Barbarian:
                    heroPhotoImage.texture = barbarianPhoto;
                    break;
                case HeroType.Dwarf:
                    heroPhotoImage.texture = dwarfPhoto;
                    break;
                case HeroType.Elf:
                    heroPhotoImage.texture = elfPhoto;
                    break;
                case HeroType.Wizard:
                    heroPhotoImage.texture = wizardPhoto;
                    break;
                default:
                    break;
            }
        }

        private void HeroStats_ClientHealthUpdated(HeroStats sender, int value)
        {
            // Every handler ignores the value it is passed and rereads all stats from heroStats.
            if (sender != heroStats)
                return;

            UpdateHeroStats();
        }

        private void HeroStats_ClientMindPointsUpdated(HeroStats sender, int value)
        {
            if (sender != heroStats)
                return;

            UpdateHeroStats();
        }

        private void HeroStats_ClientBodyPointsUpdated(HeroStats sender, int value)
        {
            if (sender != heroStats)
                return;

            UpdateHeroStats();
        }

        private void HeroStats_ClientDefendDiceUpdated(HeroStats sender, int value)
        {
            if (sender != heroStats)
                return;

            UpdateHeroStats();
        }

        private void HeroStats_ClientAttackDiceUpdated(HeroStats sender, int value)
        {
            if (sender != heroStats)
                return;

            UpdateHeroStats();
        }
    }
}
