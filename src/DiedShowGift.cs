/*
 * Shows the death gift panel at Start only when ObjectsSorter.Hei equals "2". The close button
 * hides the panel and the buy button only prints a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiedShowGift : MonoBehaviour {
    public GameObject GameDied_Gift;
    public Button diedGift_buy;
    public Button dieGift_close;
    static UnityEngine.Events.UnityAction cx;

    void Start () {

        if (ObjectsSorter.Hei == "2") {
            GameDied_Gift.SetActive(true);
        } else {
            GameDied_Gift.SetActive(false);
        }
        diedGift_buy.onClick.AddListener(() => {
            print("DIEDIEDIEIDIED死了");
        });
        dieGift_close.onClick.AddListener(() => {
            GameDied_Gift.SetActive(false);
        });

      

    }



    /// <summary>
    /// Hides the panel whatever name is passed in.
    /// </summary>
    public void DiedGift_onCallBack(string name) {

            if (name == "0") {
                GameDied_Gift.SetActive(false);
            } else {
                GameDied_Gift.SetActive(false);
            }
           

        
    }
    void Update () {

    }
}
