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
    public int startRow;
    public int showMode;
    public readonly string[] rankingDataTitle = new string[] { "名次", "名称", "最高分" };
    public readonly string[] modeName = new string[] { "计时模式", "生命模式" };
    public bool isFind = true;
    private string[,] showData = new string[3, 3];

    private void Start()
    {
        this.isFind = true;
        this.startRow = 0;
        this.showMode = 0;
        // Screens narrower than 1200 pixels use the small font for buttons and labels.
        if (Screen.width < 0x4b0)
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

    /// <summary>
    /// Draws one IMGUI frame of the leaderboard and returns true only on the frame the back button
    /// is clicked, so it must be called from OnGUI every frame.
    /// </summary>
    public bool showRanking()
    {
        float single = (float) (Screen.width / 2);
        gameData component = GameObject.Find("GameData(Clone)").GetComponent<gameData>();
        Rect position = new Rect(0f, 0f, 0f, 0f);
        Rect rect2 = new Rect(0f, 0f, 0f, 0f);
        bool flag = false;
        position.width = Screen.width * 0.6f;
        position.height = Screen.height * 0.14f;
        position.x = single - (position.width / 2f);
        position.y = Screen.height * 0.03f;
        GUI.DrawTexture(position, this.titleBg);
        position.height = Screen.height * 0.1f;
        // Scales the title image to 10 percent of screen height while keeping its aspect ratio.
        position.width = (position.height / ((float) this.rankingTitle.height)) * this.rankingTitle.width;
        position.x = single - (position.width / 2f);
        position.y = Screen.height * 0.05f;
        GUI.DrawTexture(position, this.rankingTitle);
        if (Screen.width < 800)
        {
            rect2.width = Screen.width * 0.9f;
        }
        else
        {
            rect2.width = Screen.width * 0.8f;
        }
        rect2.height = Screen.height * 0.6f;
        rect2.x = single - (rect2.width / 2f);
        rect2.y = Screen.height * 0.22f;
        GUI.BeginGroup(rect2);
        GUI.Box(new Rect(0f, 0f, rect2.width, rect2.height), string.Empty);
        float height = Screen.height * 0.12f;
        float num3 = rect2.width * 0.02f;
        // Splits the panel into three equal columns with four gaps of 2 percent each, for example
        // width 1000 gives gaps of 20 and columns of 306.67.
        float num4 = (rect2.width - (num3 * 4f)) / 3f;
        this.myLabel.alignment = TextAnchor.MiddleCenter;
        int length = component.userCount;
        int num6 = component.modeName.Length;
        this.myLabel.alignment = TextAnchor.MiddleCenter;
        this.myLabel.normal.textColor = Color.yellow;
        position.x = 0f;
        position.y = 0f;
        position.width = rect2.width;
        position.height = height;
        // showMode indexes this class's two-entry modeName array, while the paging limit uses the
        // count from gameData's modeName.
        GUI.Label(position, this.modeName[this.showMode], this.myLabel);
        position.x = 0f;
        position.y += height * 0.8f;
        position.width = rect2.width;
        position.height = height * 0.4f;
        GUI.DrawTexture(position, this.knifeLight);
        position.y += height * 0.2f;
        position.width = num4;
        position.height = height;
        position.x = num3;
        GUI.Label(position, this.rankingDataTitle[0], this.myLabel);
        position.x = (position.x + num4) + num3;
        GUI.Label(position, this.rankingDataTitle[1], this.myLabel);
        position.x = (position.x + num4) + num3;
        GUI.Label(position, this.rankingDataTitle[2], this.myLabel);
        this.myLabel.normal.textColor = Color.white;
        position.y += height;
        position.width = num4;
        position.height = height;
        int index;
        // The ranking lookup runs only when isFind is set, which happens at start and after either
        // paging button, so the three cached rows are reused between clicks.
        if (this.isFind)
        {
            this.isFind = false;
            index = 0;
            while (index < 3)
            {
                this.showData[index, 0] = string.Empty;
                this.showData[index, 1] = string.Empty;
                this.showData[index, 2] = string.Empty;
                index++;
            }
            // num8 is the rank being searched for, starting at 1, and num9 scans user indexes;
            // each user found at that rank fills the next list position, and rows outside startRow
            // to startRow+2 are counted but not shown.
            int num8 = 1;
            int num9 = 0;
            index = 0;
            while (index < length)
            {
                bool flag2 = false;
                while (num9 < length)
                {
                    if (component.findUserRanking(num9, this.showMode, num8))
                    {
                        if ((index >= this.startRow) && (index < (this.startRow + 3)))
                        {
                            int num10 = index - this.startRow;
                            this.showData[num10, 0] = component.rankingNumber.ToString();
                            this.showData[num10, 1] = component.rankingUserName;
                            this.showData[num10, 2] = component.rankingHighestScore.ToString();
                        }
                        num9++;
                        flag2 = true;
                        break;
                    }
                    num9++;
                }
                if (flag2)
                {
                    index++;
                }
                // After a full scan the search moves to the next rank, so several users sharing
                // one rank are all listed before the next rank begins.
                if (num9 >= length)
                {
                    num9 = 0;
                    num8++;
                }
                // Ranks above userCount cannot occur, so the search stops there even when fewer
                // than length users were placed; the remaining rows stay empty.
                if (num8 > length)
                {
                    break;
                }
            }
        }
        index = 0;
        while (index < 3)
        {
            position.x = num3;
            GUI.Label(position, this.showData[index, 0], this.myLabel);
            position.x = (position.x + num4) + num3;
            GUI.Label(position, this.showData[index, 1], this.myLabel);
            position.x = (position.x + num4) + num3;
            GUI.Label(position, this.showData[index, 2], this.myLabel);
            position.y += height;
            index++;
        }
        GUI.EndGroup();
        position.width = Screen.width * 0.16f;
        position.height = height;
        position.x = single - (Screen.width * 0.26f);
        position.y = Screen.height * 0.83f;
        if (GUI.Button(position, "上一行", this.BgButton))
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
                    this.startRow = length - 1;
                }
            }
        }
        this.myLabel.alignment = TextAnchor.MiddleCenter;
        position.width = Screen.width * 0.18f;
        position.x = single - (position.width / 2f);
        // Position counts every mode as userCount rows, for example startRow 1 in mode 1 with 5
        // users gives 1+1+5 = 7 of 2*5 = 10.
        int num11 = (this.startRow + 1) + (this.showMode * length);
        int num12 = num6 * length;
        GUI.Label(position, '<' + num11.ToString() + '/' + num12.ToString() + '>', this.myLabel);
        position.width = Screen.width * 0.16f;
        position.x = single + (Screen.width * 0.1f);
        if (GUI.Button(position, "下一行", this.BgButton))
        {
            this.isFind = true;
            this.startRow++;
            // Moving down past the last row goes to row 0 of the next mode; at the last row of the
            // last mode the change is undone.
            if (this.startRow >= length)
            {
                this.showMode++;
                if (this.showMode >= num6)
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
        position.width = Screen.width * 0.1f;
        position.height = position.width;
        position.x = Screen.width - position.width;
        position.y = Screen.height - position.height;
        if (GUI.Button(position, string.Empty, this.BackButton))
        {
            flag = true;
        }
        return flag;
    }
}
