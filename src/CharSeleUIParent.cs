/*
 * Collects its child buttons at Start. When SearchSelectCharacter is called, it takes the first
 * child whose CharSeleUI has recorded a name, sets isSelect and hides the whole panel. GameManager
 * polls GetIsSelect each frame to know when to begin the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharSeleUIParent : MonoBehaviour
{
    private GameObject[] charaUIs;
    private int childsNum;
    private string childName;
    private bool isSelect;

    // Start is called before the first frame update
    void Start()
    {
        isSelect = false;
        childsNum = transform.childCount;
        charaUIs = new GameObject[childsNum];

        for (int i = 0; i < childsNum; i++)
        {
            charaUIs[i] = transform.GetChild(i).gameObject;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SearchSelectCharacter()
    {
        for (int i = 0; i < childsNum; i++)
        {
            childName = charaUIs[i].GetComponent<CharSeleUI>().GetName();
            // A child that was never clicked returns null, so if no child was clicked, childName
            // ends as null.
            if (childName != null) break;
        }

        isSelect = true;

        this.gameObject.SetActive(false);
    }

    public string GetSelectCharacterName()
    {
        return childName;
    }

    public bool GetIsSelect()
    {
        return isSelect;
    }
}
