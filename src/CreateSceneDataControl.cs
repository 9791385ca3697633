/*
 * Builds a level's paired buttons from JSON. The JSON is either read from a file named by
 * levelName under the data path or passed in through InitSceneFromNetData. InitScene walks the
 * group1 list of entry names and looks each one up in parts1. It creates one quan_Prefab instance
 * under middleCenter from the entry's Pos, then places the prefab's first and second children from
 * its L and R keys, giving each a 1-based group number and a collider size.
 */
using UnityEngine;
using MiniJSON_New;
using System.Collections.Generic;

public class CreateSceneDataControl : MonoBehaviour {

    public GameObject quan_Prefab;
    public GameObject middleCenter;

    public string levelName;

    string configData;

    List<object> groupItem;
    Dictionary<string, object> item;


    // Use this for initialization
    void Start() {
        // With an empty levelName nothing is built here, and the scene relies on a call to
        // InitSceneFromNetData instead.
        if (!string.IsNullOrEmpty(levelName))
        {
            InitSceneFromEditor();
        }
    }

    void InitSceneFromEditor()
    {
        configData = System.IO.File.ReadAllText(Application.dataPath + "/GameApp/CreateNetDataConfigs/" + levelName + ".json");
        InitScene();
    }

    public void InitSceneFromNetData(string level_Data)
    {
        configData = level_Data;
        InitScene();
    }

    void InitScene()
    {
        // Expected shape, with an example entry name A: group1 is a list such as ["A"], and
        // parts1["A"] holds Pos, AL, Box_AL, AR and Box_AR, each a list of three numbers.
        Dictionary<string, object> _jsonObject = Json.Deserialize(configData) as Dictionary<string, object>;

        string _pairCount = _jsonObject["group1_count"] as string;

        groupItem = _jsonObject["group1"] as List<object>;
        item = _jsonObject["parts1"] as Dictionary<string, object>;

        // Group numbers start at 1 and follow the order of group1, so the first entry's children
        // get group 1.
        int idx = 1;
        foreach (var _groupItem in groupItem)
        {
            string _quanName = _groupItem.ToString();

            Dictionary<string, object> quanObject = item[_quanName] as Dictionary<string, object>;

            GameObject _quanObject = null;
            // Keys are handled in the dictionary's enumeration order. The L and R children are
            // placed only after the Pos key has created the parent, so an L or R key met before
            // Pos is skipped. Box_ keys match none of the three tests.
            foreach (var quan in quanObject)
            {
                string key = quan.Key;
                if (key == "Pos")
                {
                    List<object> _posObj = quanObject["Pos"] as List<object>;
                    // Each number is turned back into text and parsed, so both integer and decimal
                    // JSON values are accepted.
                    float x = float.Parse(_posObj[0].ToString());
                    float y = float.Parse(_posObj[1].ToString());
                    float z = float.Parse(_posObj[2].ToString());
                    _quanObject = CreateQuanObject(new Vector3(x, y, z), _quanName, middleCenter);
                }

                string leftKey = _quanName + "L";
                if (key == leftKey)
                {
                    Debug.Log(leftKey);
                    List<object> LObj = quanObject[leftKey] as List<object>;
                    float x = float.Parse(LObj[0].ToString());
                    float y = float.Parse(LObj[1].ToString());
                    float z = float.Parse(LObj[2].ToString());

                    List<object> LColliderBoxObj = quanObject["Box_" + leftKey] as List<object>;
                    float Boxx1 = float.Parse(LColliderBoxObj[0].ToString());
                    float Boxy1 = float.Parse(LColliderBoxObj[1].ToString());
                    float Boxz1 = float.Parse(LColliderBoxObj[2].ToString());

                    if (_quanObject)
                    {
                        CreateQuanChildObject(leftKey, _quanObject, new Vector3(x, y, z), 0, idx, new Vector3(Boxx1, Boxy1, Boxz1));
                    }
                }

                string rightKey = _quanName + "R";
                if (key == rightKey)
                {
                    Debug.Log(rightKey);
                    List<object> RObj = quanObject[rightKey] as List<object>;
                    float x = float.Parse(RObj[0].ToString());
                    float y = float.Parse(RObj[1].ToString());
                    float z = float.Parse(RObj[2].ToString());

                    List<object> RColliderBoxObj = quanObject["Box_" + rightKey] as List<object>;
                    float Boxx2 = float.Parse(RColliderBoxObj[0].ToString());
                    float Boxy2 = float.Parse(RColliderBoxObj[1].ToString());
                    float Boxz2 = float.Parse(RColliderBoxObj[2].ToString());

                    if (_quanObject)
                    {
                        CreateQuanChildObject(rightKey, _quanObject, new Vector3(x, y, z), 1, idx, new Vector3(Boxx2, Boxy2, Boxz2));
                    }
                }
            }
            idx++;
        }
    }

    //创建一个圆饼
    GameObject CreateQuanObject(Vector3 pos, string obj_name, GameObject parentObject)
    {
        GameObject _quanObject = GameObject.Instantiate(quan_Prefab, pos, this.transform.rotation) as GameObject;
        // Appending string.Empty leaves the name unchanged, so the instance is named exactly after
        // the entry.
        _quanObject.name = obj_name + string.Empty;
        // Setting the parent after instantiating keeps the world position taken from Pos.
        _quanObject.transform.parent = parentObject.transform;

        return _quanObject;
    }

	/// <summary>
	/// idx is a child index, 0 for the left key and 1 for the right. The prefab therefore needs at
	/// least two children, each carrying BicButtonForNet and a BoxCollider.
	/// </summary>
	void CreateQuanChildObject(string obj_name, GameObject quanObject, Vector3 pos, int idx, int groupId, Vector3 colliderBoxSize)
    {
        GameObject _childObj = quanObject.transform.GetChild(idx).gameObject;
        _childObj.name = obj_name;
        // The JSON coordinates are applied as a world position, not relative to the parent.
        _childObj.transform.position = pos;
        _childObj.GetComponent<BicButtonForNet>().group = groupId;

        // Only the four editor scenes pass 255 to the alpha helper; in other scenes the child
        // keeps the alpha it has in the prefab.
        if (Application.loadedLevelName == "Level_Editor"
            || Application.loadedLevelName == "Level_Editor_1"
            || Application.loadedLevelName == "Level_Editor_2"
            || Application.loadedLevelName == "Level_Editor_3")
        {
            GameUtility.changeTK2dSpriteAlphaColor(_childObj, 255);
        }

        _childObj.GetComponent<BoxCollider>().size = colliderBoxSize;
    }
}
