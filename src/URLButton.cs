using UnityEngine;

public class URLButton : MonoBehaviour
{

    [SerializeField] private string URL;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Open()
    {
        // Opens the inspector-set address with the platform's default handler.
        Application.OpenURL(URL);
    }
}
