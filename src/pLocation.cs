/*
 * Runs the level-select screen: it numbers the active level icons under a ground container, shows
 * the star total, and shifts the container toward the saved level. Each frame, a one-finger
 * vertical drag moves the container diagonally along x and z, and after release the movement
 * carries on with fading momentum. The dScroll field carries that momentum and also picks which
 * bound stepScroll checks. The first and last icon holders found by initNumbers set those bounds,
 * so numbering must run before any scrolling.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class pLocation : MonoBehaviour
{
    public static pLocation LOCATION;
    
    public GameObject groundParent;
    public Text tStars;
    
    public bool blockMouse;

    /// <summary>
    /// Holds the last scroll step. Update reuses it as momentum, and its sign decides which bound
    /// stepScroll tests.
    /// </summary>
    float dScroll;

    /// <summary>
    /// The last and first active children that hold a pLevelIcon. stepScroll reads both, so
    /// initNumbers must set them before any scroll.
    /// </summary>
    GameObject lastGroundM;
    GameObject firstGroundM;

    public pMenu ourGames;

    int levelNum = 1;
    void Start()
    {
        LOCATION = this;

        initNumbers();
        scrollToLastLevel();

        Input.multiTouchEnabled = false;

        pMedia.media().playMusic("mMenu1", 1f); 
    }

    void initNumbers()
    {
        int num_ = 0;
        int stars_ = 0;
        for (int i = 0; i < groundParent.transform.childCount; i++)
        {
            GameObject g = groundParent.transform.GetChild(i).gameObject;
            if ( !g.activeSelf )
                continue;
            
            pLevelIcon levelIcon = g.GetComponentInChildren<pLevelIcon>();
            if (levelIcon)
            {
                num_++;
                levelIcon.initNumber(num_);
                stars_ += levelIcon.stars;

                lastGroundM = g;

                if (!firstGroundM)
                    firstGroundM = g;
            }
        }

        // Each level can give three stars, so ten numbered icons show as, for example, 17/30.
        tStars.text = stars_.ToString() + "/" + (num_ * 3).ToString();
    }

    void scrollToLastLevel()
    {
        // Falls back to levelsCompleted when lastLevel is below 1. The shift is four units per
        // level, so level 5 moves the container by -16. dScroll is still 0 here, so the entry
        // checks are skipped but the clamps after the move still apply.
        int levelToScroll_ = pSaver.saver().loadInt("lastLevel");

        if (levelToScroll_ < 1)
            levelToScroll_ = pSaver.saver().loadInt("levelsCompleted");

        float val_ = (levelToScroll_ - 1) * 4f;
        stepScroll(-val_);
    }


    void Update()
    {
        if (blockMouse)
            return;

        Vector2 delta_ = Vector2.zero;
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                delta_ = Input.GetTouch(0).deltaPosition;
            }
        }
        
        if (delta_.y != 0)
        {
            // Scales the drag by screen height, so a 100-pixel drag on a 1000-pixel-high screen
            // gives a step of 3.
            dScroll = delta_.y * 30f / Screen.height;
            stepScroll(dScroll);
        }
        
        else if ( Mathf.Abs( dScroll ) > 0.01f )
        {
            // Momentum shrinks by 5% each frame and stops once its size drops to 0.01 or below.
            dScroll *= 0.95f;
            stepScroll( dScroll );
        }
    }

    void stepScroll( float dMove, bool isBack = false )
    {
        // These checks follow the sign of dScroll, not dMove. A negative scroll stops once the
        // last holder is below 40% of viewport height, and a positive one once the first holder's
        // x passes 12.
        if (dScroll < 0 )
        {
            if (Camera.main.WorldToViewportPoint(lastGroundM.transform.position).y < 0.4f)
                return;
        }
        if (dScroll > 0)
        {
            if (firstGroundM.transform.position.x > 12)
                return;
        }

        Vector3 p_ = groundParent.transform.position;
        p_.x += dMove;
        p_.z += dMove;
        groundParent.transform.position = p_;

        // If the move pushed the last holder below 35% of viewport height, momentum is cleared and
        // unit steps push it back. isBack keeps these nested calls from correcting again.
        if ( !isBack)
        {
            if (Camera.main.WorldToViewportPoint(lastGroundM.transform.position).y < 0.35f)
            {
                dScroll = 0;
                while (Camera.main.WorldToViewportPoint(lastGroundM.transform.position).y < 0.35f)
                {
                    stepScroll(1f, true);
                }
                return;
            }
                
        }

        if ( !isBack)
        {
            // The same clamp applies at the other end: the first holder is stepped back until its
            // x is 14 or less.
            if (firstGroundM.transform.position.x > 14)
            {
                dScroll = 0;
                while (firstGroundM.transform.position.x > 14)
                {
                    stepScroll(-1f, true);
                }
            }
        }
       
    }
    //-/-/-/-/-/-/-
    // Метод открывает уровень с определенным номером
    // -/-/-/-/-/-/-
    public void openLevel(int levelNum_)
    {
        // Kept in a field because the dim callback takes no arguments. For level 7 the scene
        // loaded is LEVEL01_07.
        levelNum = levelNum_;
        pDim.DIM.startDim(openLevel_, true, true);
        pMedia.media().playClick2(gameObject);
    }

    void openLevel_()
    {
        SceneManager.LoadScene("LEVEL01_" + levelNum.ToString("D2"));
    }

    public void bBack()
    {
        pDim.DIM.startDim(bBack_, true, true );
        pMedia.media().playClick(gameObject);
    }

    void bBack_()
    {
        SceneManager.LoadScene( "MENU" );
    }

    public void bRate()
    {
        Application.OpenURL("market://details?id=com.renvivan.EDGE");
    }

    public void bAP1()
    {
        Application.OpenURL("market://details?id=com.renvivan.AmigoPancho1G");
    }

    public void bAP2()
    {
        Application.OpenURL("market://details?id=com.renvivan.AmigoPancho2G");
    }

    public void bDWS1()
    {
        Application.OpenURL("market://details?id=com.renvivan.dws");
    }

    public void bDWS2()
    {
        Application.OpenURL("market://details?id=com.renvivan.dws2pb");
    }

    public void showGames()
    {
        ourGames.gameObject.SetActive(true);
        ourGames.playAnim("aGamesShow", 1f);

        // Touch scrolling stays off while the panel shows.
        blockMouse = true;

        pMedia.media().playClick(gameObject);
    }

    public void hideGames()
    {
        ourGames.playAnim("aGamesHide", 1f);

        pMedia.media().playClick(gameObject);

        // Turns dragging back on after showGames blocked it.
        blockMouse = false;
    }
}
