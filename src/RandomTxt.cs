using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class RandomTxt : MonoBehaviour
{
    public List<string> textList = new List<string>();
    public TextMeshProUGUI textMeshPro;
    // Start is called before the first frame update
    void Start()
    {
        // Integer Random.Range excludes the max, so any index is valid. An empty list throws.
        textMeshPro.text = textList[Random.Range(0, textList.Count)];
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
