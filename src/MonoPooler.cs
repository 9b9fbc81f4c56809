/*
 * Keeps a stack of inactive copies of a prefab's T component and hands them out on request,
 * cloning more in batches when the stack runs dry. Each new clone gets OnInit once and then goes
 * through AddObjectToPool like any returned object, which calls OnKill before pushing it.
 * NextAvailableObject pops an instance and calls OnRevive on it. Dispose calls OnDispose only on
 * instances still in the stack, then nulls the stack and prefab, so any later pool call throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonoPooler<T> : IDisposable where T : MonoPoolObject
{
    protected T objPrefab;
    protected Stack<T> availableObjStack;
    protected int increaseSize;

    public MonoPooler(GameObject go, int initialCount = 4, int increaseSize = 4)
    {
        objPrefab = go.GetComponent<T>();
        this.increaseSize = increaseSize;
        availableObjStack = new Stack<T>();
        // Mathf.Max keeps at least one instance, so an initialCount of 0 still creates 1.
        PopulateObject(Mathf.Max(initialCount, 1));
    }

    public virtual void AddObjectToPool(T obj)
    {
        obj.OnKill();
        availableObjStack.Push(obj);
    }

    public virtual T NextAvailableObject(bool autoActive=true)
    {
        if (availableObjStack.Count == 0)
        {
            // If increaseSize is 0 or negative, nothing is created and the Pop below throws on the
            // empty stack.
            PopulateObject(increaseSize);
        }
        T obj = availableObjStack.Pop();
        obj.OnRevive(autoActive);
        return obj;
    }

    protected void PopulateObject(int count)
    {
        for (int i = 0; i < count; i++)
        {
            var obj = GameObject.Instantiate<T>(objPrefab);
            obj.OnInit();
            // Routing new clones through AddObjectToPool leaves them deactivated and unparented,
            // the same state as returned objects.
            AddObjectToPool(obj);
        }
    }

    public virtual void Dispose()
    {
        foreach (var each in availableObjStack)
        {
            each.OnDispose();
        }
        availableObjStack.Clear();
        availableObjStack = null;
        objPrefab = null;
    }
}

public class MonoPoolObject : MonoBehaviour
{
    public RectTransform myRectTransform;

    public virtual void OnInit()
    {
        // SetParent depends on this cached reference, which stays null if the object has no
        // RectTransform.
        myRectTransform = GetComponent<RectTransform>();
    }

    public void SetParent(RectTransform parent)
    {
        myRectTransform.SetParent(parent, false);
    }

    public virtual void OnRevive(bool autoActive)
    {
        if (autoActive)
            gameObject.SetActive(true);
    }

    public virtual void OnDispose()
    {
        myRectTransform = null;
    }

    public virtual void OnKill()
    {
        gameObject.SetActive(false);
        // The false argument keeps the object's local position, rotation and scale rather than its
        // world values.
        gameObject.transform.SetParent(null, false);
    }
}
