/*
 * Builds the level-select grid in Awake: buttons 1 to CountLevels come from a prefab, grouped into
 * grid blocks of CountInGroup, and the container is widened to fit every block before OpenLevels
 * unlocks buttons from saved progress. LoadLevel stores survival mode for -1, or mission mode and
 * the mission number otherwise, in TaltaTro.StaticData before loading the "Game" scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public Sprite lvl_opened;
    public Sprite lvl_completed;

    public RectTransform Levels;
    public LvlButton PrefabBtn;
    public GridLayoutGroup PrefabBlock; // GridLayoutGroup

    public int CountLevels = 50;
    public int CountInGroup = 15;
    private float Spacing;
    private GridLayoutGroup GLG_Block; // GridLayoutGroup

    public List<LvlButton> lvl_buttons;

    [SerializeField]
    private bool openAllLevels;

    void Awake()
    {
        lvl_buttons = new List<LvlButton>();

        GLG_Block = Instantiate(PrefabBlock);
        GLG_Block.transform.SetParent(Levels);
        GLG_Block.transform.localScale = Vector3.one;
        GLG_Block.name = "Block_1";

        Vector2 temp_sizeDelta = Levels.GetComponent<RectTransform>().sizeDelta;

        GridLayoutGroup GLG = Levels.GetComponent<GridLayoutGroup>();
        Spacing = GLG.spacing.x;
        // Half the spacing on each side, so the outer edges match the gaps between blocks.
        GLG.padding.left = (int)Spacing / 2;
        GLG.padding.right = (int)Spacing / 2;

        // Example: 50 levels in groups of 15 gives 50/15 + 1 = 4 blocks; with 100-wide cells, 5
        // columns and spacing 20, the width is 520 × 4 = 2080.
        temp_sizeDelta.x = (GLG_Block.cellSize.x * GLG_Block.constraintCount + Spacing) * (CountLevels / CountInGroup + 1);

        Levels.sizeDelta = temp_sizeDelta;

        Vector2 temp_anchoredPosition = Levels.anchoredPosition;
        temp_anchoredPosition.x = temp_sizeDelta.x / 2;
        Levels.anchoredPosition = temp_anchoredPosition;

        int count = 1;
        for (int i = 1; i <= CountLevels; i++)
        {
            LvlButton LB_clone = Instantiate(PrefabBtn);

            LB_clone.transform.SetParent( GLG_Block.transform );
            LB_clone.transform.localScale = Vector3.one;
            LB_clone.Set(i);

            // After every CountInGroup-th button a new block starts, so with 15, button 16 lands
            // in Block_2; when CountLevels is a multiple of CountInGroup, the last block stays
            // empty.
            if (i % CountInGroup == 0 && i != 0)
            {
                count += 1;

                GLG_Block = Instantiate(PrefabBlock);
                GLG_Block.transform.SetParent(Levels);
                GLG_Block.transform.localScale = Vector3.one;
                GLG_Block.name = "Block_" + count;
            }

            // Index i-1 holds the button for level i, which OpenLevels relies on.
            lvl_buttons.Add(LB_clone);
        }

        OpenLevels();
    }

    public void OpenLevels()
    {
        // Stats are reloaded first so highestLevel reflects the latest save.
        TaltaTro.StaticData.LoadStats ();

        int level_current;
        if (openAllLevels)
        {
            level_current = CountLevels;
        } else
        {
            level_current = TaltaTro.StaticData.highestLevel;
        }

        // Example: highestLevel 3 marks levels 1 to 3 completed, then the lines below switch level
        // 3 to opened, leaving 1 and 2 completed.
        for (int i = 0; i < level_current; i++)
        {
            lvl_buttons[i].btn.interactable = true;
            lvl_buttons[i].GetComponent<Image>().sprite = lvl_completed;
        }

        // Requires highestLevel between 1 and CountLevels, or the index falls outside the list.
        lvl_buttons[TaltaTro.StaticData.highestLevel-1].btn.interactable = true;
        lvl_buttons[TaltaTro.StaticData.highestLevel-1].GetComponent<Image>().sprite = lvl_opened;
    }

    public void LoadLevel(int lvl)
    {
        if (lvl == -1)
        {
            TaltaTro.StaticData.currentGameType = TaltaTro.StaticData.GameType.SURVIVLE;
        } else
        {
            TaltaTro.StaticData.currentGameType = TaltaTro.StaticData.GameType.MISSIONS;
            TaltaTro.StaticData.currentMission = lvl;
        }

        Debug.Log("Load level " + lvl);
        Loading.LoadLevel("Game");
    }
    
    [ContextMenu("Clear")]
    public void ClearData()
    {
        // Clears every PlayerPrefs key, not only those this menu reads.
        PlayerPrefs.DeleteAll ();
    }

    public void Quit()
    {
        Application.Quit ();
    }
}
