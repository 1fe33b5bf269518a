/*
 * Draws an immediate-mode ranking screen that shows three rows of a per-mode leaderboard, read
 * from a gameData component, with buttons that scroll one row at a time across all modes and a
 * back button. showRanking uses GUI calls, so it has to run during a GUI pass, and it returns true
 * on the frame the back button is clicked. The displayed rows are cached in showData and rebuilt
 * only when isFind is set, which Start and both scroll buttons do. The scroll position is the pair
 * showMode and startRow.
 */
using UnityEngine;

public class ranking : MonoBehaviour
{
    public GUIStyle BgButton;
    public GUIStyle myLabel;
    public GUIStyle BackButton;
    public Texture2D rankingTitle;
    public Texture2D titleBg;
    public Texture2D knifeLight;
    public Font smallFont;
    public Font bigFont;
    /// <summary>
    /// Index, within the current mode's ranked list, of the first of the three shown rows; the
    /// scroll buttons keep it between 0 and userCount-1.
    /// </summary>
    public int startRow;
    /// <summary>
    /// Index into modeName, also passed to findUserRanking as the mode to rank by.
    /// </summary>
    public int showMode;
    public readonly string[] rankingDataTitle = new string[] { "名次", "名称", "最高分" };
    public readonly string[] modeName = new string[] { "计时模式", "生命模式" };
    /// <summary>
    /// When true, the next showRanking call rebuilds showData and then clears the flag.
    /// </summary>
    public bool isFind = true;
    /// <summary>
    /// Three display rows by three columns (rank, name, highest score), kept between frames so the
    /// search runs only after a change.
    /// </summary>
    private string[,] showData = new string[3, 3];

    /// <summary>
    /// Resets the scroll position and forces a first rebuild; screens narrower than 1200 pixels get
    /// smallFont.
    /// </summary>
    private void Start()
    {
        this.isFind = true;
        this.startRow = 0;
        this.showMode = 0;
        if (Screen.width < 1200)
        {
            this.BgButton.font = this.smallFont;
            this.myLabel.font = this.smallFont;
        }
        else
        {
            this.BgButton.font = this.bigFont;
            this.myLabel.font = this.bigFont;
        }
    }

    public bool showRanking()
    {
        float centerX = Screen.width / 2;
        // The component is looked up by its instance name on every call.
        gameData gameData = GameObject.Find("GameData(Clone)").GetComponent<gameData>();
        Rect rect = new Rect(0f, 0f, 0f, 0f);
        Rect boxRect = new Rect(0f, 0f, 0f, 0f);
        bool isBack = false;
        rect.width = Screen.width * 0.6f;
        rect.height = Screen.height * 0.14f;
        rect.x = centerX - rect.width / 2f;
        rect.y = Screen.height * 0.03f;
        GUI.DrawTexture(rect, this.titleBg);
        rect.height = Screen.height * 0.1f;
        // Keeps the title texture's aspect ratio, e.g. an 800-high screen gives height 80, and a
        // 400x100 texture then gets width 320.
        rect.width = (rect.height / this.rankingTitle.height) * this.rankingTitle.width;
        rect.x = centerX - rect.width / 2f;
        rect.y = Screen.height * 0.05f;
        GUI.DrawTexture(rect, this.rankingTitle);
        if (Screen.width < 800)
        {
            boxRect.width = Screen.width * 0.9f;
        }
        else
        {
            boxRect.width = Screen.width * 0.8f;
        }
        boxRect.height = Screen.height * 0.6f;
        boxRect.x = centerX - boxRect.width / 2f;
        boxRect.y = Screen.height * 0.22f;
        // Rects drawn until EndGroup are relative to boxRect's corner.
        GUI.BeginGroup(boxRect);
        GUI.Box(new Rect(0f, 0f, boxRect.width, boxRect.height), string.Empty);
        float rowHeight = Screen.height * 0.12f;
        float intervalX = boxRect.width * 0.02f;
        // Three columns with four gaps of intervalX, e.g. box width 1000 gives gaps of 20 and
        // columns of (1000-80)/3, about 306.7.
        float columnWidth = (boxRect.width - intervalX * 4f) / 3f;
        this.myLabel.alignment = TextAnchor.MiddleCenter;
        int userCount = gameData.userCount;
        int modeCount = gameData.modeName.Length;
        this.myLabel.alignment = TextAnchor.MiddleCenter;
        this.myLabel.normal.textColor = Color.yellow;
        rect.x = 0f;
        rect.y = 0f;
        rect.width = boxRect.width;
        rect.height = rowHeight;
        GUI.Label(rect, this.modeName[this.showMode], this.myLabel);
        rect.x = 0f;
        // The knife light overlaps the bottom of the mode title row, and the header starts 0.2
        // rows further down.
        rect.y += rowHeight * 0.8f;
        rect.width = boxRect.width;
        rect.height = rowHeight * 0.4f;
        GUI.DrawTexture(rect, this.knifeLight);
        rect.y += rowHeight * 0.2f;
        rect.width = columnWidth;
        rect.height = rowHeight;
        rect.x = intervalX;
        GUI.Label(rect, this.rankingDataTitle[0], this.myLabel);
        rect.x = rect.x + columnWidth + intervalX;
        GUI.Label(rect, this.rankingDataTitle[1], this.myLabel);
        rect.x = rect.x + columnWidth + intervalX;
        GUI.Label(rect, this.rankingDataTitle[2], this.myLabel);
        this.myLabel.normal.textColor = Color.white;
        rect.y += rowHeight;
        rect.width = columnWidth;
        rect.height = rowHeight;
        int index;
        if (this.isFind)
        {
            this.isFind = false;
            index = 0;
            while (index < 3)
            {
                // Cleared first so rows with no user behind them draw as empty.
                this.showData[index, 0] = string.Empty;
                this.showData[index, 1] = string.Empty;
                this.showData[index, 2] = string.Empty;
                index++;
            }
            // rank is the one being searched for, starting at 1, and userIndex scans the users; each
            // user found at that rank fills the next list position, and rows outside startRow
            // to startRow+2 are counted but not shown.
            int rank = 1;
            int userIndex = 0;
            index = 0;
            // Example with userCount 3 and users ranked 1, 1 and 3: rank 1 places user 0, then
            // user 1, rank 2 finds no one, and rank 3 places user 2, so index reaches 3 and the
            // loop ends.
            while (index < userCount)
            {
                bool isFound = false;
                while (userIndex < userCount)
                {
                    if (gameData.findUserRanking(userIndex, this.showMode, rank))
                    {
                        if ((index >= this.startRow) && (index < (this.startRow + 3)))
                        {
                            int row = index - this.startRow;
                            // The shown code reads rankingNumber, rankingUserName and
                            // rankingHighestScore from gameData after a true result.
                            this.showData[row, 0] = gameData.rankingNumber.ToString();
                            this.showData[row, 1] = gameData.rankingUserName;
                            this.showData[row, 2] = gameData.rankingHighestScore.ToString();
                        }
                        // Skipping past the matched user lets the next search at the same rank
                        // continue after it, so tied users each get a row.
                        userIndex++;
                        isFound = true;
                        break;
                    }
                    userIndex++;
                }
                if (isFound)
                {
                    index++;
                }
                // A full scan at this rank is done, so the search moves to the next rank from the
                // first user.
                if (userIndex >= userCount)
                {
                    userIndex = 0;
                    rank++;
                }
                // Ranks above userCount cannot occur, so the search stops there even when fewer
                // than userCount users were placed; the remaining rows stay empty.
                if (rank > userCount)
                {
                    break;
                }
            }
        }
        // Draws the cached rows every frame, whether or not they were rebuilt.
        index = 0;
        while (index < 3)
        {
            rect.x = intervalX;
            GUI.Label(rect, this.showData[index, 0], this.myLabel);
            rect.x = rect.x + columnWidth + intervalX;
            GUI.Label(rect, this.showData[index, 1], this.myLabel);
            rect.x = rect.x + columnWidth + intervalX;
            GUI.Label(rect, this.showData[index, 2], this.myLabel);
            rect.y += rowHeight;
            index++;
        }
        GUI.EndGroup();
        rect.width = Screen.width * 0.16f;
        rect.height = rowHeight;
        rect.x = centerX - Screen.width * 0.26f;
        rect.y = Screen.height * 0.83f;
        if (GUI.Button(rect, "上一行", this.BgButton))
        {
            this.isFind = true;
            // Moving up past the first row of a mode goes to the last row of the previous mode; at
            // the first row of mode 0 the change is undone, so the position never goes below the
            // start.
            this.startRow--;
            if (this.startRow < 0)
            {
                this.showMode--;
                if (this.showMode < 0)
                {
                    this.showMode++;
                    this.startRow++;
                }
                else
                {
                    // Moves to the last row of the previous mode.
                    this.startRow = userCount - 1;
                }
            }
        }
        this.myLabel.alignment = TextAnchor.MiddleCenter;
        rect.width = Screen.width * 0.18f;
        rect.x = centerX - rect.width / 2f;
        // Counts rows across modes, e.g. userCount 5, showMode 1 and startRow 2 give row 8 of 10
        // when there are two modes.
        int rowNumber = this.startRow + 1 + this.showMode * userCount;
        int rowCount = modeCount * userCount;
        GUI.Label(rect, '<' + rowNumber.ToString() + '/' + rowCount.ToString() + '>', this.myLabel);
        rect.width = Screen.width * 0.16f;
        rect.x = centerX + Screen.width * 0.1f;
        if (GUI.Button(rect, "下一行", this.BgButton))
        {
            this.isFind = true;
            // Moving past the last row of a mode goes to the first row of the next one; at the
            // last mode the change is undone.
            this.startRow++;
            if (this.startRow >= userCount)
            {
                this.showMode++;
                if (this.showMode >= modeCount)
                {
                    this.showMode--;
                    this.startRow--;
                }
                else
                {
                    this.startRow = 0;
                }
            }
        }
        rect.width = Screen.width * 0.1f;
        rect.height = rect.width;
        // A square button in the bottom-right corner, one tenth of the screen width wide.
        rect.x = Screen.width - rect.width;
        rect.y = Screen.height - rect.height;
        if (GUI.Button(rect, string.Empty, this.BackButton))
        {
            isBack = true;
        }
        return isBack;
    }
}
