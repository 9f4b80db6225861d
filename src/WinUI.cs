/*
 * Shows the winning team's name once a generated board raises Won.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI), typeof(CanvasGroup))]
public class WinUI : MonoBehaviour
{
    public LockoutBingoGenerator LockoutBingoGenerator;

    public void Start()
    {
        // Boards generated before this Start runs are not subscribed to.
        LockoutBingoGenerator.LockoutBingoGenerated += (s, e) =>
        {
            e.LockoutBingo.Won += LockoutBingo_Won;
        };
    }

    private void LockoutBingo_Won(object sender, LockoutBingoWonEventArgs e)
    {
        // Setting the CanvasGroup alpha to 1 makes the label visible.
        GetComponent<CanvasGroup>().alpha = 1;
        GetComponent<TextMeshProUGUI>().text = $"{e.WinningTeam.Name} wins!";
    }
}
