/*
 * Takes an effect object from the global object pool at a position and activates it.
 */
using UnityEngine;

public class fxEmit
{
    GameRes mRes;
    public void setGameResInstance(GameRes res_)
    {
        mRes = res_;
    }

    public void showIt(GameObject fxObject_, Vector3 targetPos)
    {
        GameObject go = gameGlobal.objectPool.getObject(
            fxObject_, targetPos);
        go.SetActive(true);
    }

}
