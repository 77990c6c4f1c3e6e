/*
 * Pools instances of one prefab. Objects handed out sit in usingList and idle, inactive ones sit
 * in unuseList. GetObj moves an object from idle to in use, or creates one when none is idle, and
 * Recycle resets it and moves it back. ClearGarbage trims idle objects above the capacity, and
 * GetInScreenLiveObj picks an in-use object near the camera and flags it as targeted.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameObjPool
{

    public List<GameObject> unuseList = new List<GameObject>();
    public List<GameObject> usingList = new List<GameObject>();
    private Object _prefab;

    

    /// <summary>
    /// Target number of instances. It is set by the constructor, raised by Resize, and used by
    /// ClearGarbage as the number of idle objects to keep.
    /// </summary>
    private int poolCapacity;
    public GameObjPool(Object pre, int capacity = 10)
    {
        poolCapacity = capacity;
        _prefab = pre;
        unuseList.Capacity = poolCapacity;
        Init();
    }
    //get obj
    public GameObject GetObj()
    {
        GameObject obj = null;
        if (unuseList.Count > 0)
        {
            // Takes from the front, so idle objects are reused in the order they were returned.
            // The object is still inactive, so callers activate it.
            obj = unuseList[0];
            unuseList.RemoveAt(0);
            usingList.Add(obj);
            return obj;
        }
        else
        {
           
            // With no idle object, a new instance goes straight into usingList. It is deactivated
            // so that both paths return an inactive object.
            obj = Object.Instantiate(_prefab, Vector3.zero, Quaternion.identity) as GameObject;
            usingList.Add(obj);
            obj.SetActive(false);
            return obj;
        

        }
    }
    public bool Recycle(GameObject obj)
    {
        // Only objects this pool handed out are accepted; anything else is logged and rejected
        // with false.
        GameObject t = usingList.Find(delegate (GameObject x)
        {
            return x == obj;
        });
        if (t)
        {
            // Detaches the object and resets scale, rotation and position, so the next GetObj
            // starts from a neutral transform.
            obj.transform.parent = null;
            obj.transform.localScale = new Vector3(1f, 1f, 1f);
            obj.transform.localRotation = Quaternion.identity;
            obj.SetActive(false);
            obj.transform.position = Vector3.zero;

            usingList.Remove(obj);
            unuseList.Add(obj);
            return true;
        }
        else
        {
            Debug.Log("object cannot be found in this pool usinglist!!");
            return false;
        }
    }

    private void Init()
    {
        for (int i = 0; i < poolCapacity; i++)
        {
            GameObject obj = Object.Instantiate(_prefab, Vector3.zero, Quaternion.identity) as GameObject;
            unuseList.Add(obj);
            obj.SetActive(false);
        }
    }

    public bool Resize(int size)
    {
        // Only growth is allowed. For example, resizing capacity 10 to 15 creates 5 idle
        // instances, while a size of 10 or less changes nothing.
        if (size <= poolCapacity)
        {

            Debug.Log("size must largger than poolOpacity!");
            return false;
            
        }
        int addCount = size - poolCapacity;
        poolCapacity = size;
        for (int i = 0; i < addCount; i++)
        {

            GameObject obj = Object.Instantiate(_prefab, Vector3.zero, Quaternion.identity) as GameObject;
            unuseList.Add(obj);
            obj.SetActive(false);
        }

        return true;

     


    }

	public void Destory()
	{
        foreach (GameObject obj in unuseList)
        {
            MonoBehaviour.DestroyImmediate(obj);
        }
        foreach (GameObject obj in usingList)
        {
            MonoBehaviour.DestroyImmediate(obj);
        }
        unuseList.Clear();
        usingList.Clear();
        _prefab = null;

    }

    //返回某种属性的屏幕内存活引用
    public Transform GetInScreenLiveObj(Attr buAttr)
    {

		// Returns the first qualifying object in usingList order, or null when none qualifies.
		foreach (GameObject obj in usingList) {
            // Attr.NONE accepts any element; any other value accepts only pieces whose element
            // differs from it.
            if(obj.GetComponent<ItemAttribute>().element!=buAttr||buAttr==Attr.NONE)
            {

                ItemLife lifeCom= obj.GetComponent<ItemLife>();
                if (!lifeCom.IsDie&&!lifeCom.Targeted)
                {
                    // Accepts objects whose y lies above 2.5 units below the camera and below the
                    // top of the design-height view, taken as half the design height in world
                    // units, minus 1.5.
                    if (obj.transform.position.y < Camera.main.transform.position.y + ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 1.5f
                        && obj.transform.position.y > Camera.main.transform.position.y - 2.5f)
                    {
                        // Flagging the object makes later searches skip it, so repeated calls
                        // return different objects.
                        lifeCom.Targeted = true;
                        return obj.transform;
                    }
                }
            }
           
           

			
		}
		return null;

    }
    public void ClearGarbage()
    {
        // Trims only when more objects are idle than in use. Walking back from the end keeps the
        // first poolCapacity idle objects: with capacity 1 and four idle, indices 3, 2 and 1 are
        // destroyed.
        if(unuseList.Count>usingList.Count)
        {
            int usedCount=unuseList.Count;
            int unusedCount=usingList.Count;
            for(int i = usedCount - 1; i >= 0; --i)
            {
                if(i>= poolCapacity)//大于限定数目的对象
                {
                    GameObject obj = unuseList[i];
                    GameObject.Destroy(obj);
                    unuseList.RemoveAt(i);
                }
                else
                {
                    break;
                }
            }


        }

     
    }

    

    

    

}
