using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class soundControll : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    /// <summary>
    /// Flips the global audio pause, but only while soundOnOff is 0; a missing key also reads as 0.
    /// </summary>
    public void muteSound()
    {
        
            if (PlayerPrefs.GetInt("soundOnOff") == 0)
            {
                AudioListener.pause = !AudioListener.pause;
            }


        

    }
    /// <summary>
    /// Only ever unpauses, and only while soundOnOff is 0.
    /// </summary>
    public void sound_()
    {
        if (PlayerPrefs.GetInt("soundOnOff") == 0)
        {
            if (AudioListener.pause)
            {
                AudioListener.pause = false;
            }
        }
            

    }



    
} 
