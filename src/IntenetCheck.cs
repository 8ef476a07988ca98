/*
 * On start, registers the install once and quits if an earlier check stored a block. It then runs
 * server checks for a block and for a newer version. Other scripts reach the instance through the
 * static p, and Buy posts a purchase count. Each request is a form POST whose coroutine logs a
 * network error and stops there.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class IntenetCheck : MonoBehaviour
{
    [System.NonSerialized]
    public static IntenetCheck p;

    public string RegisterUrl = "localhost/KG/Register.php";
    public string WorkCheckUrl = "localhost/KG/CanWork.php";
    public string UpdateUrl = "localhost/KG/Update.php";
    public string BuyUrl = "localhost/KG/Buy.php";
    public int MyVersion = 1;

    public void Awake()
    {
        // p is set in Awake so that other scripts' Start methods can already use it; a second
        // instance would replace the first.
        p = this;
    }

    // Use this for initialization
    public void Start()
    {
        // Intered is stored only after a successful reply, so a failed registration is tried again
        // on the next launch.
        if (PlayerPrefs.GetInt("Intered", 0) == 0)
            StartCoroutine(Register());

        // CanWork defaults to 1, so only a block saved by WorkCheck in an earlier run reaches the
        // quit here.
        if (PlayerPrefs.GetInt("CanWork", 0x1) == 0x0)
        {
           
            print("bye");
            Application.Quit();
        }

        StartCoroutine(WorkCheck());
        StartCoroutine(UpdateCheck());
    }

    // Update is called once per frame
    public void Update()
    {
    }

    public IEnumerator Register()
    {
        WWWForm form = new WWWForm();
        form.AddField("Number", 1);

        print("startNotification");
        WWW download = new WWW(RegisterUrl, form);
        print("end");

        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            print("Error downloading: " + download.error);
            yield break;
        }

        Debug.Log(download.text);

        PlayerPrefs.SetInt("Intered", 1);
    }

    public IEnumerator WorkCheck()
    {
        WWWForm form = new WWWForm();
        form.AddField("Number", 0x1);

        print("startNotification");
        WWW download = new WWW(WorkCheckUrl, form);
        print("end");

        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            print("Error downloading: " + download.error);
            yield break;
        }

        Debug.Log(download.text);

        // A reply containing the marker stores CanWork=0, so the next launch also quits in Start.
        // It then waits half a second before quitting.
        if (download.text.Contains("blocknot13"))
        {
            PlayerPrefs.SetInt("CanWork", 0x0);

            yield return new WaitForSeconds(0.5f);
            print("bye");
            Application.Quit();
        }
    }

    public IEnumerator UpdateCheck()
    {
        WWWForm form = new WWWForm();
        form.AddField("Version", 1);

        print("startNotification");
        WWW download = new WWW(UpdateUrl, form);
        yield return download;
        print("end");

        if (!string.IsNullOrEmpty(download.error))
        {
            print("Error downloading: " + download.error);
            yield break;
        }

        Debug.Log(download.text);

        // The reply is "version#text"; a reply without a number first or without a second field
        // shows nothing.
        string[] s = download.text.Split('#');
        s[0] = s[0].Trim();

        print(s[0]);

        int version;
        // Example: with MyVersion 1, the reply " 3 #Get it" trims to "3". Since 3 > 1 and s[1] is
        // "Get it", that text is passed to ShowUpdateWindow with an empty first argument.
        if (int.TryParse(s[0], out version) && version > MyVersion && s.Length > 1)
        {
            print(s[1]);
            GameManager.p.ShowUpdateWindow(string.Empty, s[1]);
        }
    }

    /// <summary>
    /// Posts t as the Count field; the reply is only logged, so no coins are granted in this
    /// method.
    /// </summary>
    public IEnumerator Buy(int t)
    {
        WWWForm form = new WWWForm();
        form.AddField("Count", t);

        print("startNotification");
        WWW download = new WWW(BuyUrl, form);
        print("end");

        yield return download;

        if (!string.IsNullOrEmpty(download.error))
        {
            print("Error downloading: " + download.error);
            yield break;
        }

        Debug.Log(download.text);
    }
}
