/*
 * Builds the on-screen bingo grid when the generator announces a new board. It sizes the grid
 * cells from this RectTransform and adds one status cell per mission. Each cell takes the
 * completing team's colour when its mission completes. The cell layout is recomputed whenever the
 * rect changes size.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BingoMap : MonoBehaviour
{
    public LockoutBingoGenerator LockoutBingoGenerator;
    public Transform MissionStatusPrefab;
    public Vector2 Spacing;

    private GridLayoutGroup gridLayoutGroup;
    private RectTransform rect;
    private int lockoutBingoSize;

    private void Awake()
    {
        // Subscribing in Awake means this handler is attached before the generator's Start calls
        // Generate, so the first board is received.
        LockoutBingoGenerator.LockoutBingoGenerated += (s, e) => CreateBingoMapUI(e.LockoutBingo);

        gridLayoutGroup = GetComponent<GridLayoutGroup>();
        rect = GetComponent<RectTransform>();

        gridLayoutGroup.cellSize = new Vector2(rect.rect.width, rect.rect.height);
    }

    private void OnRectTransformDimensionsChange()
    {
        AdjustCellSize();
    }

    /// <summary>
    /// Spacing is a fraction of the rect, and each cell gets an equal share minus that spacing; for
    /// example, width 300, Spacing.x 0.02 and size 3 give spacing 6 and cell width 300/3 - 6 = 94.
    /// </summary>
    private void AdjustCellSize()
    {
        if (gridLayoutGroup != null && rect != null)
        {
            gridLayoutGroup.spacing = new Vector2(rect.rect.width * Spacing.x, rect.rect.height * Spacing.y);
            gridLayoutGroup.cellSize = new Vector2(rect.rect.width / lockoutBingoSize - gridLayoutGroup.spacing.x, rect.rect.height / lockoutBingoSize - gridLayoutGroup.spacing.y);
        }
    }

    private void CreateBingoMapUI(LockoutBingo lockoutBingo)
    {
        // The size must be stored before AdjustCellSize, which divides by it.
        lockoutBingoSize = lockoutBingo.Size;
        var missionStatuses = new Transform[lockoutBingo.Missions.Length];
        AdjustCellSize();

        for (int i = 0; i < lockoutBingo.Missions.Length; i++)
        {
            // Cells are added as children in Missions order, so the grid layout places them in the
            // same order as the board's missions.
            missionStatuses[i] = Instantiate(MissionStatusPrefab, transform);
            missionStatuses[i].GetComponentInChildren<TextMeshProUGUI>().text = lockoutBingo.Missions[i].ToString();
            // Copying i gives each Completed handler its own cell index instead of the shared loop
            // variable.
            int index = i;
            lockoutBingo.Missions[i].Completed += (s, e) =>
            {
                Mission mission = s as Mission;
                missionStatuses[index].GetComponent<Image>().color = mission.CompletedMissionTeam.Color;
            };
        }
    }
}
