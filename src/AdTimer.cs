using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class AdTimer : MonoBehaviour
{
    public GameObject Fill;
    public UnityEvent WhenFillIsMax;
    public float TimerSpeed = .01f;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void Awake()
    {
       
    }
    // Update is called once per frame
    void Update()
    {
        // Compares for exact equality, so the event fires every frame while the fill stays at
        // exactly 1, and never fires if the fill stops just short of 1.
        if (Fill.GetComponent<Image>().fillAmount == 1)
        {
            WhenFillIsMax.Invoke();
        }
    }
}
