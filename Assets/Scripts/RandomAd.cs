using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows one sprite from AdList, chosen at random, on this object's Image.
/// </summary>
public class RandomAd : MonoBehaviour {

    public Sprite[] AdList;

    public static int AdNumber;
    public static bool AdLoaded;

    private int randomNumber;
    private int nextValue;

    private bool newValue;

    // Use this for initialization
    void Start () {

        //It is used to make sure sprite loads once
        //DONT TOUCH
        AdLoaded = false;
    }

    // Update is called once per frame
    void Update () {

        //DONT TOUCH
        if (AdLoaded == false)
        {
            loadAd();
        }
    }

    /// <summary>
    /// Runs once after Start because AdLoaded gates it. AdNumber is static, so it holds the index
    /// this pick used, shared by all instances.
    /// </summary>
    private void loadAd()
    {

        //sets the image ready to be loaded
        AdNumber = Random.Range(0, AdList.Length);
        this.gameObject.GetComponent<Image>().overrideSprite = AdList[AdNumber];
        AdLoaded = true;

    }
}
