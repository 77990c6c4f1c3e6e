/*
 * Loads a list of map files one after another and turns each into groups of placed objects
 * registered with MapRoot. A caller fills maps with file numbers and calls LoadXML, which reads
 * streamingAssets/maps/<number>.xml either directly or, on Android, through a WWW coroutine. The
 * loaded document is handed to a worker thread running Case, which builds one group per element,
 * registers it and sets parseOk. Update on the main thread sees the flag, advances index and calls
 * LoadXML for the next file. Once index reaches maps.Count, LoadXML marks MapRoot as inited and
 * sends the MapDataParsed message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Threading;



public class MapDataParser : MonoBehaviour
{
    /// <summary>
    /// Shared between the loading step and the worker thread. Each Load or LoadXml replaces its
    /// content, and the next load only starts after Case has finished reading it and raised
    /// parseOk.
    /// </summary>
    XmlDocument xmlDoc = new XmlDocument();

    /// <summary>
    /// Handshake from the worker thread to Update: Case sets it true when a file is fully parsed,
    /// and LoadXML clears it before the next load, so Update advances index only once per file.
    /// </summary>
    private bool parseOk = false;

    static MapDataParser _instance = null;
    /// <summary>
    /// Lazily creates a hidden GameObject carrying this component on first access, so coroutines
    /// and Update can run without the class being placed in a scene; later accesses return the same
    /// component.
    /// </summary>
    public static MapDataParser Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject();
                obj.hideFlags = HideFlags.DontSave;
                obj.hideFlags = HideFlags.HideInHierarchy;
                _instance = obj.AddComponent<MapDataParser>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// File numbers of the maps to load, in load order; each number n names the file maps/n.xml
    /// under the streaming assets folder.
    /// </summary>
    public List<int> maps = new List<int>();

    /// <summary>
    /// Position in maps of the file currently being loaded; it equals maps.Count once every file is
    /// done.
    /// </summary>
    public int index = 0;

    /// <summary>
    /// Empties the queue so a new list can be loaded from the start; parseOk and the document are
    /// left as they are.
    /// </summary>
    public void Reset()
    {
        index = 0;
        maps.Clear();
    }
    /// <summary>
    /// Used only on Android by LoadXML: fetches the file through WWW, waits across frames until the
    /// request finishes, then parses the downloaded text.
    /// </summary>
    public IEnumerator PearsXMLIE(string str)
    {
        WWW www = new WWW(str);
        yield return www;
        if (www.isDone)
        {
            ParseXML(www);
        }

    }

    /// <summary>
    /// Starts loading the file at index, or finishes the run when the queue is used up. With maps =
    /// {3, 7}, index 0 loads 3.xml; Update then moves to 1 and loads 7.xml; at index 2 this method
    /// sets MapRoot.Instance.Inited and fires MapDataParsed. An empty list finishes on the first
    /// call.
    /// </summary>
    public void LoadXML()
    {
        // Cleared first so Update does not advance again while this file is still being read and
        // parsed.
        parseOk = false;
        // Without a resolver the document does not fetch external DTDs or entities while loading.
        xmlDoc.XmlResolver = null;
        if (index == maps.Count)
        {
            MapRoot.Instance.Inited = true;
            MSGCenter.GetInstance().RunListener("MapDataParsed", null);
            //all parsed
            return;
        }
        // For map number 12 the path is the streaming assets folder followed by /maps/12.xml.
        string path = Application.streamingAssetsPath + "/maps/" + maps[index].ToString() + ".xml";
        // Streaming assets on Android sit inside the package and are read through WWW, so this
        // branch returns at once and the coroutine carries the chain on later.
        if (Application.platform == RuntimePlatform.Android)
        {
            StartCoroutine(PearsXMLIE(path));
            return;
        }
        // Other platforms read the file synchronously from disk before parsing.
        xmlDoc.Load(path);
        ParseXML(null);
        return;
    }

    /// <summary>
    /// A null www means xmlDoc was already filled by Load; otherwise the downloaded text replaces
    /// its content. Either way the parse then continues off the main thread.
    /// </summary>
    public void ParseXML(WWW www)
    {
        if(www != null)
        {
            xmlDoc.LoadXml(www.text);
        }      
        ParseInThread();
        
    }

    /// <summary>
    /// Returns as soon as the thread starts; the only completion signal is parseOk, which Update
    /// polls.
    /// </summary>
    public void ParseInThread()
    {
        Thread t = new Thread(Case);
        // The map files write decimals with '.', whatever the device's language.
        t.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        t.Start();
    }
    
    /// <summary>
    /// Each child of the maps root is a group with id and level attributes, and each of its
    /// children is one placed object whose asset attribute picks which extra fields are read. If
    /// any int.Parse or float.Parse throws, parseOk stays false, so Update never advances and
    /// MapDataParsed is not sent. Groups registered before the failure stay in MapRoot.
    /// </summary>
    public void Case()
    {
        // The root element must be named maps, or SelectSingleNode returns null and the next
        // access throws. The foreach casts every child to XmlElement, so an XML comment among them
        // throws InvalidCastException.
        XmlNodeList xmlNode = xmlDoc.SelectSingleNode("maps").ChildNodes;
        foreach (XmlElement xe in xmlNode)
        {
            group g = new group();
            // Both attributes must hold integer text; a missing attribute is rejected by
            // int.Parse.
            g.Id = int.Parse(xe.GetAttribute("id"));
            g.Level = int.Parse(xe.GetAttribute("level"));
            
            XmlNodeList ChildList = xe.ChildNodes;
            
            foreach (XmlElement c in ChildList)
            {
                
                prefabInfo p = new prefabInfo();
                // The asset name selects one of the type-specific branches below; names not listed
                // there get only the common fields.
                string objName = c.GetAttribute("asset");

                // These start at zero for each object, so any axis the transform leaves out stays
                // 0; a scale given only as x=1 and y=1 becomes (1, 1, 0).
                Vector3 pos = Vector3.zero;
                Vector3 rot = Vector3.zero;
                Vector3 scale = Vector3.zero;
                // Each child element is first matched against the branch for its asset type, then
                // against the common fields in the block after the chain, which every child passes
                // through.
                foreach (XmlElement ce in c.ChildNodes)
                {
                    //Coin
                    #region
                    if (objName == "coin")
                    {
                        if (ce.LocalName == "color")
                        {
                            p.CoinColor = int.Parse(ce.InnerText);
                        }
                    }
                    #endregion
                    //fruit
                    #region
                    else if (objName == "fruit")
                    {
                        // Fruit type numbers are stored in CoinColor, the same field coin colors
                        // use.
                        if (ce.LocalName == "fruitType")
                        {
                            p.CoinColor = int.Parse(ce.InnerText);
                        }
                    }
                    #endregion

                    //Pop
                    #region
                    else if (objName == "pop")
                    {
                        // Pop type numbers also go into CoinColor.
                        if (ce.LocalName == "popType")
                        {
                            p.CoinColor = int.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "poptarget")
                        {
                            // Vectors are written as parts joined by '|', so "1.5|0|-2" gives
                            // (1.5, 0, -2). Fewer than three parts throws
                            // IndexOutOfRangeException, and extra parts are ignored.
                            string[] tmpStr = ce.InnerText.Split('|');
                            float tmpX = float.Parse(tmpStr[0]);
                            float tmpY = float.Parse(tmpStr[1]);
                            float tmpZ = float.Parse(tmpStr[2]);
                            p.PopTarget = new Vector3(tmpX, tmpY, tmpZ);
                        }
                        else if (ce.LocalName == "poptime")
                        {
                            // A single number per field, parsed under the invariant culture set on
                            // this worker thread.
                            p.PopTime = float.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "trigpos")
                        {
                            string[] tmpStr = ce.InnerText.Split('|');
                            float tmpX = float.Parse(tmpStr[0]);
                            float tmpY = float.Parse(tmpStr[1]);
                            float tmpZ = float.Parse(tmpStr[2]);
                            p.TriggerPos = new Vector3(tmpX, tmpY, tmpZ);
                        }
                    }
                    #endregion
                    //Line
                    #region
                    else if (objName == "line")
                    {
                        if (ce.LocalName == "direction")
                        {
                            // Two-part form: "0|1" gives direction (0, 1), and any third part is
                            // ignored.
                            string[] tmpStr = ce.InnerText.Split('|');
                            float tmpX = float.Parse(tmpStr[0]);
                            float tmpY = float.Parse(tmpStr[1]);
                            p.Direction = new Vector2(tmpX, tmpY);
                        }
                        else if (ce.LocalName == "distance")
                        {
                            p.Distance = float.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "speed")
                        {
                            p.Speed = float.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "trigpos")
                        {
                            string[] tmpStr = ce.InnerText.Split('|');
                            float tmpX = float.Parse(tmpStr[0]);
                            float tmpY = float.Parse(tmpStr[1]);
                            float tmpZ = float.Parse(tmpStr[2]);
                            p.TriggerPos = new Vector3(tmpX, tmpY, tmpZ);
                        }
                        else if (ce.LocalName == "visible")
                        {
                            // Visibility flags are read as integers, so int.Parse rejects text
                            // such as true or false.
                            p.IsVision = int.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "visibleend")
                        {
                            p.IsVisionEnd = int.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "rotate")
                        {
                            p.RotateSpeed = float.Parse(ce.InnerText);
                        }
                    }
                    #endregion
                    //Meteo
                    #region
                    else if (objName == "meteorites")
                    {
                        if (ce.LocalName == "direction")
                        {
                            string[] tmpStr = ce.InnerText.Split('|');
                            float tmpX = float.Parse(tmpStr[0]);
                            float tmpY = float.Parse(tmpStr[1]);
                            p.Direction = new Vector2(tmpX, tmpY);
                        }
                        else if (ce.LocalName == "distance")
                        {
                            p.Distance = float.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "speed")
                        {
                            p.Speed = float.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "trigpos")
                        {
                            string[] tmpStr = ce.InnerText.Split('|');
                            float tmpX = float.Parse(tmpStr[0]);
                            float tmpY = float.Parse(tmpStr[1]);
                            float tmpZ = float.Parse(tmpStr[2]);
                            p.TriggerPos = new Vector3(tmpX, tmpY, tmpZ);
                        }
                    }
                    #endregion
                    //Curve
                    #region
                    else if (objName == "curve")
                    {
                        if (ce.LocalName == "wps")
                        {
                            // Each child of wps is one waypoint in the three-part '|' form,
                            // appended to Wps in document order.
                            foreach (XmlElement waypoints in ce.ChildNodes)
                            {
                                string[] tmpStr = waypoints.InnerText.Split('|');
                                float tmpX = float.Parse(tmpStr[0]);
                                float tmpY = float.Parse(tmpStr[1]);
                                float tmpZ = float.Parse(tmpStr[2]);
                                Vector3 tmpVec = new Vector3(tmpX, tmpY, tmpZ);
                                p.Wps.Add(tmpVec);
                            }

                        }
                        else if (ce.LocalName == "duration")
                        {
                            p.CurveTime = float.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "trigpos")
                        {
                            string[] tmpStr = ce.InnerText.Split('|');
                            float tmpX = float.Parse(tmpStr[0]);
                            float tmpY = float.Parse(tmpStr[1]);
                            float tmpZ = float.Parse(tmpStr[2]);
                            p.TriggerPos = new Vector3(tmpX, tmpY, tmpZ);
                        }
                    }
                    #endregion
                    //Miling
                    #region
                    else if (objName == "miling")
                    {
                        if(ce.LocalName == "direction")
                        {
                            // Here direction is a single integer, unlike the two-part vector read
                            // by the line, meteorites and bat branches.
                            p.MilingDir = int.Parse(ce.InnerText);
                        }
                        else if(ce.LocalName == "trigpos")
                        {
                            string[] tmpStr = ce.InnerText.Split('|');
                            float tmpX = float.Parse(tmpStr[0]);
                            float tmpY = float.Parse(tmpStr[1]);
                            float tmpZ = float.Parse(tmpStr[2]);
                            p.TriggerPos = new Vector3(tmpX, tmpY, tmpZ);
                        }
                    }
                    #endregion
                    //lock
                    #region
                    else if (objName == "lock")
                    {
                        if (ce.LocalName == "lockTime")
                        {
                            p.LockTime = float.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "delayTime")
                        {
                            p.DelayTime = float.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "speed")
                        {
                            p.Speed = float.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "lockSpeed")
                        {
                            p.LockSpeed = float.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "trigpos")
                        {
                            string[] tmpStr = ce.InnerText.Split('|');
                            float tmpX = float.Parse(tmpStr[0]);
                            float tmpY = float.Parse(tmpStr[1]);
                            float tmpZ = float.Parse(tmpStr[2]);
                            p.TriggerPos = new Vector3(tmpX, tmpY, tmpZ);
                        }
                    }
                    #endregion
                    //Bat
                    #region
                    else if (objName == "bat")
                    {
                        if (ce.LocalName == "direction")
                        {
                            string[] tmpStr = ce.InnerText.Split('|');
                            float tmpX = float.Parse(tmpStr[0]);
                            float tmpY = float.Parse(tmpStr[1]);
                            p.Direction = new Vector2(tmpX, tmpY);
                        }
                        else if (ce.LocalName == "lockTime")
                        {
                            p.LockTime = float.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "delayTime")
                        {
                            p.DelayTime = float.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "speed")
                        {
                            p.Speed = float.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "endPos")
                        {
                            // endPos is a single number, not a vector.
                            p.FlyEndPos = float.Parse(ce.InnerText);
                        }
                        else if (ce.LocalName == "trigpos")
                        {
                            string[] tmpStr = ce.InnerText.Split('|');
                            float tmpX = float.Parse(tmpStr[0]);
                            float tmpY = float.Parse(tmpStr[1]);
                            float tmpZ = float.Parse(tmpStr[2]);
                            p.TriggerPos = new Vector3(tmpX, tmpY, tmpZ);
                        }
                    }
                    #endregion
                    //Speed
                    #region
                    else if (objName == "speed")
                    {
                        if (ce.LocalName == "extraSpeed")
                        {
                            p.ExtraSpeed = float.Parse(ce.InnerText);
                        }
                    }
                    #endregion
                    //Swing
                    #region
                    else if(objName == "swing")
                    {
                        if(ce.LocalName == "connect")
                        {
                            string[] tmpStr = ce.InnerText.Split('|');
                            float tmpX = float.Parse(tmpStr[0]);
                            float tmpY = float.Parse(tmpStr[1]);
                            p.Anchor = new Vector2(tmpX, tmpY);
                        }
                    }
                    #endregion
                    //skill
                    #region
                    else if (objName == "tool")
                    {
                        if(ce.LocalName == "skill")
                        {
                            p.SkillId = int.Parse(ce.InnerText);
                        }
                    }
                    #endregion
                    //Guide
					#region
					else if(objName == "guide")
					{
						// These are independent ifs rather than an else-if chain, but each
						// compares the same LocalName, so at most one of them matches.
						if(ce.LocalName == "guideid")
						{
							p.GuideId = int.Parse(ce.InnerText);
						}
						if(ce.LocalName == "backid")
						{
							p.GuideBackId = int.Parse(ce.InnerText);
						}
						if(ce.LocalName == "guidedesc")
						{
							// Kept as raw text, unlike the numeric guide fields.
							p.GuideDesc = ce.InnerText;
						}
						if(ce.LocalName == "guidetype")
						{
							p.GuideT = int.Parse(ce.InnerText);
						}
						if(ce.LocalName == "allowjump")
						{
							p.GuideAllowJump = int.Parse(ce.InnerText);
						}
						if(ce.LocalName == "nextid")
						{
							p.GuideNext = int.Parse(ce.InnerText);
						}
                        if(ce.LocalName == "showmask")
                        {
                            p.ShowMask = int.Parse(ce.InnerText);
                        }
                        if (ce.LocalName == "showhand")
                        {
                            p.ShowHand = int.Parse(ce.InnerText);
                        }
					}
					#endregion
					{
                        //Res
                        if (ce.LocalName == "Res")
                        {
                            // This block is not part of the else-if chain above, so Res and every
                            // field after it are read for every asset type, including types that
                            // already matched a branch.
                            p.Res = ce.InnerText;
                        }
                        //damage
                        if (ce.LocalName == "damage")
                        {
                            p.Damage = int.Parse(ce.InnerText);
                        }
                        //offset
                        if (ce.LocalName == "offset")
                        {
                            // offset and cosize use the two-part '|' form; only the first two
                            // parts are read.
                            string[] tmpStr = ce.InnerText.Split('|');
                            float tmpX = float.Parse(tmpStr[0]);
                            float tmpY = float.Parse(tmpStr[1]);
                            p.Offset = new Vector2(tmpX, tmpY);
                        }

                        if (ce.LocalName == "cosize")
                        {
                            string[] tmpStr = ce.InnerText.Split('|');
                            float tmpX = float.Parse(tmpStr[0]);
                            float tmpY = float.Parse(tmpStr[1]);
                            p.Size = new Vector2(tmpX, tmpY);
                        }
                        //nCoin
                        if (ce.LocalName == "nCoin")
                        {
                            // The count fields must hold integer text; a decimal value such as 1.5
                            // makes int.Parse throw.
                            p.nCoin = int.Parse(ce.InnerText);
                        }
                        //nScore
                        if (ce.LocalName == "nScore")
                        {
                            p.nScore = int.Parse(ce.InnerText);
                        }
                        //nEnergy
                        if (ce.LocalName == "nEnergy")
                        {
                            p.nEnergy = int.Parse(ce.InnerText);
                        }
                        //nItem
                        if (ce.LocalName == "nItem")
                        {
                            p.nItem = int.Parse(ce.InnerText);
                        }
                        //nElement
                        if (ce.LocalName == "nElement")
                        {
                            p.nElement = int.Parse(ce.InnerText);
                        }
                        //transform
                        if (ce.LocalName == "transform")
                        {

                            // Only position, rotation and scale children are read, each through x,
                            // y and z sub-elements in any order. Other names are skipped, and a
                            // repeated axis keeps its last value.
                            foreach (XmlElement transform in ce.ChildNodes)
                            {
                                if (transform.Name == "position")
                                {
                                    foreach (XmlElement position in transform.ChildNodes)
                                    {
                                        switch (position.Name)
                                        {
                                            case "x": pos.x = float.Parse(position.InnerText); break;
                                            case "y": pos.y = float.Parse(position.InnerText); break;
                                            case "z": pos.z = float.Parse(position.InnerText); break;
                                        }
                                    }
                                }
                                else if (transform.Name == "rotation")
                                {
                                    foreach (XmlElement rotation in transform.ChildNodes)
                                    {
                                        switch (rotation.Name)
                                        {
                                            case "x": rot.x = float.Parse(rotation.InnerText); break;
                                            case "y": rot.y = float.Parse(rotation.InnerText); break;
                                            case "z": rot.z = float.Parse(rotation.InnerText); break;
                                        }
                                    }
                                }
                                else if (transform.Name == "scale")
                                {
                                    foreach (XmlElement scal in transform.ChildNodes)
                                    {
                                        switch (scal.Name)
                                        {
                                            case "x": scale.x = float.Parse(scal.InnerText); break;
                                            case "y": scale.y = float.Parse(scal.InnerText); break;
                                            case "z": scale.z = float.Parse(scal.InnerText); break;
                                        }
                                    }
                                }
                            }
                            // The object is committed only when its transform element is met. An
                            // object with no transform child is never added to the group, and one
                            // with two transform children is added twice.
                            p.Obj = objName;
                            p.Pos = pos;
                            p.Rotation = rot;
                            p.Scale = scale;

                            g.GroupList.Add(p);
                        }
                    }
                }
            }
            // The group is registered twice, once keyed by its id and once by its level; both
            // calls run on the worker thread.
            MapRoot.Instance.AddGroupById(g.Id, g);
            MapRoot.Instance.AddGroupByLevel(g.Level, g);
            
        }
        // Set only after every group in the file is registered, so Update does not start the next
        // file while this one is still being read.
        parseOk = true;
    }

    /// <summary>
    /// Runs each frame on the main thread and carries the chain forward. After a parse it moves
    /// index on and calls LoadXML, which either starts the next file or, at maps.Count, signals the
    /// end.
    /// </summary>
    void Update()
    {
        if(parseOk == true)
        {
            // Keeps index from moving past maps.Count.
            if (index != maps.Count)
            {
                ++index;
                LoadXML();
            }
        }
        
    }
}
