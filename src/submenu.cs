/*
 * Switches between four panels, each index tying together an sWin window, a disablemBTN object and
 * an mBTN button. The field status holds the selected index. Each click first restores the
 * previous index's three objects and then shows the new window and disablemBTN entry while hiding
 * its mBTN. OnBack runs the GameManager's stored callback once and clears it.
 */
using UnityEngine;

public class submenu : MonoBehaviour
{
    public GameObject[] mBTN;
    public GameObject[] disablemBTN;
    public GameObject[] sWin;

    /// <summary>
    /// A value of -1 means no panel has been chosen yet. Start selects index 0 only while status is
    /// still -1.
    /// </summary>
    int status = -1;

    /// <summary>
    /// Clicks are bound by method name, so renaming mBTN00 to mBTN03 breaks them, and mBTN needs at
    /// least four entries.
    /// </summary>
    private void Awake()
    {
        mBTN[0].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "mBTN00"));
        mBTN[1].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "mBTN01"));
        mBTN[2].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "mBTN02"));
        mBTN[3].transform.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "mBTN03"));
    }

    void Start()
    {
        if (status == -1) {
            status = 0;
            sWin[status].SetActive(true);
            disablemBTN[status].SetActive(true);
            mBTN[status].SetActive(false);
        }
    }

    void mBTN00(){
        // Clicking the current panel's button does nothing. Otherwise status still holds the old
        // index here, so the old panel is undone before status is changed.
        if( status == 0 ) return;

        sWin[status].SetActive( false );
        disablemBTN[status].SetActive( false );
        mBTN[status].SetActive( true );

        status = 0;
        sWin[status].SetActive( true );
        disablemBTN[status].SetActive( true );
        mBTN[status].SetActive( false );
    }

    void mBTN01(){
        if( status == 1 ) return;

        sWin[status].SetActive( false );
        disablemBTN[status].SetActive( false );
        mBTN[status].SetActive( true );

        status = 1;
        sWin[status].SetActive( true );
        disablemBTN[status].SetActive( true );
        mBTN[status].SetActive( false );
    }

    void mBTN02(){

        if( status == 2 ) return;

        sWin[status].SetActive( false );
        disablemBTN[status].SetActive( false );
        mBTN[status].SetActive( true );

        status = 2;
        sWin[status].SetActive( true );
        disablemBTN[status].SetActive( true );
        mBTN[status].SetActive( false );
   }

    void mBTN03(){

        if( status == 3 ) return;

        sWin[status].SetActive( false );
        disablemBTN[status].SetActive( false );
        mBTN[status].SetActive( true );

        status = 3;
        sWin[status].SetActive( true );
        disablemBTN[status].SetActive( true );
        mBTN[status].SetActive( false );
    }

    public void setInit(){
    }

    void OnDisable(){
    }

    void OnDisable_sWin(){
        int l = sWin.Length;
        for( int i = 0; i < l; ++i )
        {
            sWin[i].SetActive( false );
        }
    }

    public void OnBack(){
        if( null != MonoSingleton<GameManager>.instance.OnBack )
        {
            MonoSingleton<GameManager>.instance.OnBack();
            MonoSingleton<GameManager>.instance.OnBack = null;
        } 
    }
}
