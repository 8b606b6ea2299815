/*
 * Lazily creates one instance per closed type T through its parameterless constructor and runs
 * OnInit after creation. DestroyInst runs OnDestroyInst and drops the instance, so the next Get
 * builds a fresh one.
 */
using UnityEngine;

public class ClassSingleton<T> where T : ClassSingleton<T>, new()
{
    private static T mInst = null;

    protected virtual void OnInit()
    {
    }

    protected virtual void OnDestroyInst()
    {
    }

    public static T Get
    {
        get
        {
            if (mInst != null)
            {
                return mInst;
            }

            // mInst is assigned before OnInit runs, so an OnInit that reads Get receives this same
            // instance.
            mInst = new T();
            mInst.OnInit();

            return mInst;
        }
    }

    public static bool IsExist
    {
        get
        {
            return mInst != null;
        }
    }

    public static void DestroyInst()
    {
        if (mInst == null)
        {
            return;
        }

        mInst.OnDestroyInst();
        mInst = null;
    }
}
