/*
 * A collectible that removes itself at start if its empty marker file in Data/Save exists; Take
 * creates that file, spawns a notice, updates OptionGame and removes itself.
 */
using UnityEngine;
using System.IO;
public class FunctionGameItemAddoneFile : MonoBehaviour
{
    public string nameFile;

    void Start()
    {
        if (File.Exists("Data/Save/" + nameFile))
        {
            Destroy(gameObject);

        }
    }

    public void Take()
    {
        // Dispose closes the stream File.Create returns, so only an empty marker file is left.
        File.Create("Data/Save/" + nameFile).Dispose();

        Instantiate(Resources.Load("Game/Interface/ItemBonusTake",typeof(GameObject)));
        GameObject.FindWithTag("ControllerOptionGame").gameObject.transform.Find("OptionGame").gameObject.GetComponent<OptionGame>().ItemsBonusFind();
        Destroy(gameObject);
    }
}
