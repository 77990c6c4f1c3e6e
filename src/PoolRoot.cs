/*
 * Holds the game's object pools in one lazily created shared instance. InitGamePools builds one
 * pool per named prefab, taken from AllMonsterPre, and indexes the food pools by name in
 * FruitPoolList. It must run before Destory, ClearGarbage or GetInScreenLiveObj, which use the
 * pool fields directly. Destory and ClearGarbage pass the same call on to all 25 pools.
 * GetInScreenLiveObj queries a fixed sequence of pools and returns the first match.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolRoot
{


    public GameObjPool CoinPool;
    public GameObjPool applePool;
    public GameObjPool watermelonPool;
    public GameObjPool shrimpsPool;
    public GameObjPool pineapplePool;
    public GameObjPool peachPool;
	public GameObjPool sushi1Pool;
	public GameObjPool sushi2Pool;
	public GameObjPool sushi3Pool;
	public GameObjPool sushi4Pool;
	public GameObjPool sushi5Pool;
	public GameObjPool sushi6Pool;
	public GameObjPool FishPool;
    public GameObjPool FixPool;
    public GameObjPool SpawnPool;
    public GameObjPool PopPool;
    public GameObjPool LinePool;
    public GameObjPool yunshiPool;
    public GameObjPool CurvePool;
    public GameObjPool SwingPool;
    public GameObjPool MilingPool;
    public GameObjPool SpeedPool;
    public GameObjPool LockPool;

    public GameObjPool BatPool;

    public GameObjPool FlyCoinPool;

    /// <summary>
    /// Keys are the names the food pools are looked up by; for apple, watermelon and pineapple they
    /// differ from the prefab names. Only the twelve food pools are listed.
    /// </summary>
    public Dictionary<string,GameObjPool> FruitPoolList = new Dictionary<string, GameObjPool>();
    private static PoolRoot _instance = null;

    public  PoolRoot()
    {

    }
    /// <summary>
    /// Created on the first call and returned on every later call. The public constructor still
    /// allows separate instances to be made.
    /// </summary>
    public static PoolRoot GetInstance()
    {
        if(_instance==null)
        {
            _instance = new PoolRoot();
        }
        return _instance;
    }
    



    public  void InitGamePools()
    {
        // Coins get ten pre-created instances. Every other pool starts with one and grows through
        // GetObj on demand.
        CoinPool = new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("coin"), 10);
        applePool = new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("apple"), 1);
        watermelonPool = new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("watermelon"), 1);
        pineapplePool = new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("pineapple"), 1);
        peachPool = new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("peach"), 1);


		sushi1Pool = new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("sushi1"), 1);
		sushi2Pool = new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("sushi2"), 1);
		sushi3Pool = new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("sushi3"), 1);
		sushi4Pool = new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("sushi4"), 1);
		sushi5Pool = new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("sushi5"), 1);
		sushi6Pool = new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("sushi6"), 1);


		FishPool = new GameObjPool (AllMonsterPre.GetInstance ().GetPreFab ("fish"), 1);
        shrimpsPool = new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("shrimps"), 1);
        FixPool = new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("fix"), 1);
        SpawnPool= new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("spawnTrigger"), 1);
        PopPool= new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("pop"), 1);
        LinePool = new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("line"), 1);
        yunshiPool= new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("meteorites"), 1);
        CurvePool= new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("curve"), 1);
        SwingPool=new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("swing"), 1);
        MilingPool=new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("miling"), 1);
        SpeedPool=new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("speed"), 1);
        LockPool=new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("lock"), 1);
        BatPool = new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("bat"), 1);

        FlyCoinPool=new GameObjPool(AllMonsterPre.GetInstance().GetPreFab("flycoin"), 1);

        // Cleared first, so calling InitGamePools again re-adds the keys instead of throwing on
        // duplicates, and the entries then point to the new pools.
        FruitPoolList.Clear();
        FruitPoolList.Add("redApple", applePool);
        FruitPoolList.Add("greenWatermelon", watermelonPool);
        FruitPoolList.Add("Pineapple",pineapplePool);
        FruitPoolList.Add("peach", peachPool);

        FruitPoolList.Add ("fish",FishPool);
        FruitPoolList.Add ("shrimps",shrimpsPool);

        FruitPoolList.Add ("sushi1", sushi1Pool);
        FruitPoolList.Add ("sushi2",sushi2Pool);
        FruitPoolList.Add ("sushi3",sushi3Pool);
        FruitPoolList.Add ("sushi4",sushi4Pool);
        FruitPoolList.Add ("sushi5",sushi5Pool);
        FruitPoolList.Add ("sushi6",sushi6Pool);

    }




    public void Destory()
    {
        // Every pool's instances are destroyed immediately. The fields and FruitPoolList still
        // reference the emptied pools until InitGamePools runs again.
        CoinPool.Destory();
        applePool.Destory();
        watermelonPool.Destory();
        pineapplePool.Destory();
        peachPool.Destory();
        shrimpsPool.Destory();

		FishPool.Destory ();

		sushi1Pool.Destory ();
		sushi2Pool.Destory ();
		sushi3Pool.Destory ();
		sushi4Pool.Destory ();
		sushi5Pool.Destory ();
		sushi6Pool.Destory ();


		FixPool.Destory();
        SpawnPool.Destory();
        PopPool.Destory();
        LinePool.Destory();
        yunshiPool.Destory();
        CurvePool.Destory();
        SwingPool.Destory();
        MilingPool.Destory();
        SpeedPool.Destory();
        LockPool.Destory();
        BatPool.Destory();
        FlyCoinPool.Destory();
    }

    public Transform GetInScreenLiveObj(Attr buAttr)
    {

        // Pools are tried in order, and the first in-screen, live, untargeted match wins. Each
        // pool's own search flags the object it returns, so this order decides which kind of
        // object is targeted first.
        Transform temTransform = null;
        // Attr.NONE searches more pool types. Other values search only the line, meteorites,
        // curve and bat pools. The coin, fruit, spawn, speed and flycoin pools are never searched.
        if(buAttr==Attr.NONE)
        {

            temTransform = FixPool.GetInScreenLiveObj(buAttr);
            // Unity's implicit bool on a Transform is false for null, so the next pool is searched
            // only while nothing has been found.
            if(!temTransform)
            temTransform = PopPool.GetInScreenLiveObj(buAttr);
            if(!temTransform)
            temTransform = LinePool.GetInScreenLiveObj(buAttr);
            if(!temTransform)
            temTransform = yunshiPool.GetInScreenLiveObj(buAttr);
            if (!temTransform)
                temTransform = CurvePool.GetInScreenLiveObj(buAttr);
            if (!temTransform)
                temTransform = SwingPool.GetInScreenLiveObj(buAttr);
            if (!temTransform)
                temTransform = MilingPool.GetInScreenLiveObj(buAttr);
            if (!temTransform)
                temTransform = LockPool.GetInScreenLiveObj(buAttr);
            if (!temTransform)
                temTransform = BatPool.GetInScreenLiveObj(buAttr);
        }
        else
        {
            // With a specific element, within each of these pools only objects of a different
            // element qualify.
            temTransform = LinePool.GetInScreenLiveObj(buAttr);
        if(!temTransform)
            temTransform = yunshiPool.GetInScreenLiveObj(buAttr);
            if (!temTransform)
                temTransform = CurvePool.GetInScreenLiveObj(buAttr);
            if (!temTransform)
                temTransform = BatPool.GetInScreenLiveObj(buAttr);

        }

        return temTransform;
    }

    public  void ClearGarbage()
    {
        // Each pool trims idle objects above its own capacity. In any pool where idle objects
        // outnumber in-use ones, coins keep up to ten idle instances and the other pools keep one.
        CoinPool.ClearGarbage();
        applePool.ClearGarbage();
        watermelonPool.ClearGarbage();
        pineapplePool.ClearGarbage();
        peachPool.ClearGarbage();
        shrimpsPool.ClearGarbage();

		FishPool.ClearGarbage ();

		sushi1Pool.ClearGarbage ();
		sushi2Pool.ClearGarbage ();
		sushi3Pool.ClearGarbage ();
		sushi4Pool.ClearGarbage ();
		sushi5Pool.ClearGarbage ();
		sushi6Pool.ClearGarbage ();


		FixPool.ClearGarbage();
        SpawnPool.ClearGarbage();
        PopPool.ClearGarbage();
        LinePool.ClearGarbage();
        yunshiPool.ClearGarbage();
        CurvePool.ClearGarbage();
        SwingPool.ClearGarbage();
        MilingPool.ClearGarbage();
        SpeedPool.ClearGarbage();
        LockPool.ClearGarbage();
        BatPool.ClearGarbage();
        FlyCoinPool.ClearGarbage();

    }
    

}
