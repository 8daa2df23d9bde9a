/*
 * A clickable UI entry for one hero in an inventory picker. Setup stores the hero, shows its name
 * and hides the outline, so it must run before a click is useful. A click raises characterSelected
 * with the stored hero, and the listener can then highlight this entry with SetSelected.
 */
using com.ixvoto.gameplay.characters;
using com.ixvoto.gameplay.dragdrop;
using TMPro;
using UnityEngine;

namespace com.ixvoto.gameplay.inventory
{
    public class CharaterInventoryPickerUI : MonoBehaviour
    {
        [SerializeField] private TMP_Text playerNameText;
        [SerializeField] private GameObject selectionOutline;

        HeroActor ourActor;
        public event System.Action<HeroActor> characterSelected;

        public void Setup(HeroActor actor)
        {
            ourActor = actor;
            playerNameText.text = actor.HeroName;
            selectionOutline.SetActive(false);
        }

        public void SetSelected(bool selected)
        {
            selectionOutline.SetActive(selected);
        }

        public void ButtonClicked()
        {
            // Does nothing when no listener is subscribed; it passes null if Setup never ran.
            characterSelected?.Invoke(ourActor);

        }

        public HeroActor GetHero()
        {
            return ourActor;
        }
    }
}
