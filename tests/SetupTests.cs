/*
 * Exercises small UI and utility helpers without a network host. It covers a dropdown sample whose
 * private fields are set by reflection, a digit validator, and GameObject extensions that find
 * tagged children and instantiate a copy under a target. Tests that create GameObjects call
 * TestWorld.Begin first; the validator test needs no world.
 */
using com.ixvoto.common.state;
using com.ixvoto.common.utility;
using com.ixvoto.mirror;
using Mirror;
using TMPro;
using static com.ixvoto.menu.multiplayerlanchoosecharacterpage.MultiplayerLanHeroTurnOrderController;

namespace tests;

/// <summary>Jobs 19 and 20: text-field helpers, UnityUtilExtensions.</summary>
public class SetupTests
{
    [Fact]
    public void DropdownSampleShowsBothValuesOrAsksForASelection()
    {
        TestWorld.Begin();
        DropdownSample sample = new GameObject("Dropdown Sample").AddComponent<DropdownSample>();
        TextMeshProUGUI text = new GameObject("Text").AddComponent<TextMeshProUGUI>();
        TMP_Dropdown plain = new GameObject("Plain").AddComponent<TMP_Dropdown>();
        TMP_Dropdown withPlaceholder = new GameObject("With Placeholder").AddComponent<TMP_Dropdown>();
        // These private serialized fields are assigned by name, as a scene would set them.
        Engine.SetField(sample, "text", text);
        Engine.SetField(sample, "dropdownWithoutPlaceholder", plain);
        Engine.SetField(sample, "dropdownWithPlaceholder", withPlaceholder);

        plain.value = 3;
        // -1 on the placeholder dropdown means nothing is selected, which produces the error text.
        withPlaceholder.value = -1;
        sample.OnButtonClick();
        Assert.Equal("Error: Please make a selection", text.text);

        withPlaceholder.value = 0;
        sample.OnButtonClick();
        // Both values are joined with " - ": 3 from the plain dropdown and 0 from the one with a
        // placeholder.
        Assert.Equal("Selected values:\n3 - 0", text.text);
    }

    [Fact]
    public void DigitValidatorAppendsDigitsAndRefusesTheRest()
    {
        // Validate appends an accepted char and advances pos; a refused char returns '\0' and
        // leaves text and pos unchanged.
        TMP_DigitValidator validator = new TMP_DigitValidator();
        string text = "4";
        int pos = 1;

        Assert.Equal('0', validator.Validate(ref text, ref pos, '0'));
        Assert.Equal('9', validator.Validate(ref text, ref pos, '9'));
        Assert.Equal(("409", 3), (text, pos));
        // '/' and ':' sit just below '0' and just above '9' in ASCII, so both edges of the digit
        // range are checked.
        foreach (char refused in "/:a-")
            Assert.Equal('\0', validator.Validate(ref text, ref pos, refused));
        Assert.Equal(("409", 3), (text, pos));
    }

    [Fact]
    public void ChildFoundByTagDepthFirstAndCloneGoesUnderTheTarget()
    {
        TestWorld.Begin();
        GameObject root = new GameObject("Root") { tag = "Hero" };
        GameObject first = Child(root, "First", "Untagged");
        GameObject deep = Child(first, "Deep", "Enemy");
        Child(root, "Second", "Enemy");

        // Deep is found before Second, although Second is a direct child, because the search goes
        // depth-first through First.
        Assert.Same(deep, root.FindGameObjectChildWithTag("Enemy"));
        Assert.Same(first, root.FindGameObjectChildWithTag("Untagged"));
        // The root's own tag is not matched; only descendants are searched.
        Assert.Null(root.FindGameObjectChildWithTag("Hero"));

        GameObject prefab = Engine.Prefab("Token");
        prefab.transform.position = new Vector3(1, 0, 2);
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(5, 0, 5);
        GameObject clone = prefab.InstantiateAtPosition(target);

        Assert.NotSame(prefab, clone);
        Assert.Same(target, clone.transform.parent);
        // The clone's position is the prefab's offset plus the target's position: (1,0,2)+(5,0,5)
        // = (6,0,7).
        Assert.Equal(new Vector3(6, 0, 7), clone.transform.position);
        // A null prefab yields null rather than throwing.
        Assert.Null(((GameObject)null).InstantiateAtPosition(target));
    }

    private static GameObject Child(GameObject parent, string name, string tag)
    {
        GameObject child = new GameObject(name) { tag = tag };
        child.transform.SetParent(parent.transform, true);
        return child;
    }
}
