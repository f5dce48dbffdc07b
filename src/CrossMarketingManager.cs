/*
 * Fetches a promotion for another game from a web endpoint and shows it in a canvas, at most once
 * per app session, once a countdown stored in ObscuredPrefs reaches zero. Awake hides the canvas
 * and posts the game id. The JSON reply gives an image link, which GetTexture downloads, and a
 * store URL that GoMarket opens. Start waits until the image has arrived, then either shows the
 * canvas or decrements the countdown. The static checkLogin keeps later scene loads from repeating
 * this.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using CodeStage.AntiCheat.ObscuredTypes;

public class CrossMarketingManager : MonoBehaviour
{
    private const string GetDataURL = "http://203.0.113.10/get_url";
    private const string key = "game_id";
    private const int value = 23; 
    private const string WILL_SHOW_AFTER_RETENSION_KEY = "ShowAfterRetension";

    public RawImage img;
    public GameObject crossCanvas;
    public GameObject buttonX;
    public GameObject buttonCheck;
    string MarketURL;
    bool isLoading;

    JSONObject json = new JSONObject();

    /// <summary>
    /// Static so it survives scene reloads. It is set once Start gets past its wait, even when
    /// there is no network.
    /// </summary>
    public static bool checkLogin = false;
    private int width = 800;                       // 메뉴 width   
    private int height = 1200;   
    /// <summary>
    /// Starting countdown, written the first time the pref is missing. With 5, the canvas is
    /// skipped for five sessions and shown from the sixth session on.
    /// </summary>
    public int willShowAfterRetension = 5;

    void Awake()
    {
        crossCanvas.gameObject.SetActive( false );
        StartCoroutine(post());
    }

    IEnumerator Start()
    {
        // isLoading is set only by a successful image download. If the request or the download
        // fails, this wait never ends and nothing below runs.
        yield return new WaitUntil(() => isLoading == true);
        
        if( !checkLogin )
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // At zero or below the canvas is shown and the count is not decremented, so it
                // keeps showing on every later session.
                if( getwillShowAfterRetensionPref() <= 0 )
                {
                    crossCanvas.gameObject.SetActive( true );
                }
                else
                {
                    decreaseShowAfterRetensionPref();
                }
                
            }
            checkLogin = true;
        }
    }

    public void GoMarket()
    {
        Application.OpenURL( MarketURL );
    }

    public void UIOut()
    {
        crossCanvas.SetActive( false );
    }

    IEnumerator post() //요청을 보내는 코루틴 함수
    {
        WWWForm form = new WWWForm(); //폼 객체 생성
        form.AddField(key, value); //데이터는 딕셔너리 형식이라 key, value 로 구성된다.
        
        WWW www = new WWW(GetDataURL, form); //WWW에 대한 새로운 인스턴스 생성
        yield return www; //코루틴이므로 반환
        
        //만약 오류가 나지 않았다면 결과를 처리한다.
        if (www.error == null)
        {
            JSONObject json = JSONObject.Parse(www.text);
            StartCoroutine(GetTexture(json.GetString("game_img")));
            // GoMarket opens whatever is stored here; it stays unset until a reply succeeds.
            MarketURL = json.GetString("game_android_url");
        }
        else //아니면 오류가 난 사유를 출력해준다.
        {
            Debug.Log("WWW Error: " + www.error);
        }
        www.Dispose();
    }

    IEnumerator GetTexture(string link) //이미지를 가져올 코루틴 함수
    {
        WWW www = new WWW(link); //가져올 주소를 new WWW에 집어 넣어줌
        yield return www; //코루틴이므로 반환
        
        //만약 오류가 나지 않았다면 텍스쳐를 가져온다.
        if (www.error == null)
        {
            img.texture = www.texture; //텍스쳐를 입혀줌
            buttonX.SetActive(true);
            buttonCheck.SetActive(true);
            // Set only after the texture is applied, so the canvas Start reveals already has its
            // image.
            isLoading = true;
        }
        else 
        {
            yield return null;
        }
        www.Dispose();
    }

    int getwillShowAfterRetensionPref()
    {
        if( !ObscuredPrefs.HasKey( WILL_SHOW_AFTER_RETENSION_KEY ) )
        {
            ObscuredPrefs.SetInt(WILL_SHOW_AFTER_RETENSION_KEY, willShowAfterRetension);
        }
        
        return ObscuredPrefs.GetInt(WILL_SHOW_AFTER_RETENSION_KEY);
    }
    /// <summary>
    /// Reads the stored value, not the field, so changing willShowAfterRetension in the inspector
    /// only affects installs that lack the key.
    /// </summary>
    void decreaseShowAfterRetensionPref()
    {
        if( !ObscuredPrefs.HasKey( WILL_SHOW_AFTER_RETENSION_KEY ) )
        {
            ObscuredPrefs.SetInt(WILL_SHOW_AFTER_RETENSION_KEY, willShowAfterRetension);
        }
        int currentValue = ObscuredPrefs.GetInt(WILL_SHOW_AFTER_RETENSION_KEY) - 1;
        ObscuredPrefs.SetInt(WILL_SHOW_AFTER_RETENSION_KEY, currentValue );
    }
}
