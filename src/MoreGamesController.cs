/*
 * Asks WebDBHelper for the games list at Start, then polls each frame until the helper reports the
 * download done. It parses the list once. Each valid line becomes a GameObject with a Button, a
 * LinkInfo and a BtnGameLinkController. All the LinkInfos are then handed to downloadIcons in one
 * call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// More games 패널. 게임 목록을 받아서 게임마다 버튼을 만들고 아이콘을 받음
public class MoreGamesController : MonoBehaviour
{
    public string appName;
    public WebDBHelper webDBHelper;

    private WWW list;
    private bool listed;

    void Start()
    {
        list = webDBHelper.GET();
    }

    void Update()
    {
        // listed makes the list parse only once.
        if (!listed && webDBHelper.isDownLoaded())
        {
            listed = true;
            List<LinkInfo> links = new List<LinkInfo>();

            // 한 줄에 게임 하나: 이름, 패키지 id, 아이콘 url (tab 으로 구분)
            foreach (string line in list.text.Split('\n'))
            {
                // TrimEnd drops a carriage return, so a list with CRLF line ends parses like one
                // with LF line ends.
                string[] item = line.TrimEnd('\r').Split('\t');
                // A line with fewer than three fields is skipped, such as the empty line after a
                // final newline. Fields after the third are ignored.
                if (item.Length < 3)
                {
                    continue;
                }

                GameObject btn = new GameObject(item[0]);
                btn.AddComponent<Button>();
                LinkInfo link = btn.AddComponent<LinkInfo>();
                link.setName(item[0]);
                link.setUrl(item[1]);
                link.setIconUrl(item[2]);
                btn.AddComponent<BtnGameLinkController>().setLinkInfo(link);
                links.Add(link);
            }

            webDBHelper.downloadIcons(links);
        }
    }

    public string getAppName()
    {
        return appName;
    }
}
