/*
 * Gives services a container object found by tag at Start, and a shared CanvasBlocker that
 * disables the canvas raycaster while any source asks for blocking. Each source is keyed by its
 * type name, so services toggle their own vote and the raycaster stays off until all of them
 * release it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = System.Object;

public class SvcCanvasContainer<T> : Svc<T> where T : SvcBase
{
	protected GameObject _container;
	protected string containerTag;

	public override void Start()
	{
		// Subclasses must set containerTag before Start runs; with no tag, _container stays null.
		if (!string.IsNullOrEmpty(this.containerTag))
		{
			this._container = GameObject.FindGameObjectWithTag(this.containerTag);
		}
	}

	protected void BlockRaycaster(bool isActive)
	{
		// Keyed by GetTypeName, so each concrete service has its own blocking vote.
		CanvasBlocker.Instance.BlockRaycaster(isActive, GetTypeName());
	}
}

public class CanvasBlocker
{
	private static CanvasBlocker instance =null;

	public static CanvasBlocker Instance
	{
		get
		{
			if(instance==null)
			{
				instance = new CanvasBlocker();
			}
			return instance;
		}
	}

	private BaseRaycaster _raycaster;
	private Dictionary<string, bool> _blockRaycasterClass = new Dictionary<string, bool>();
	/// <summary>
	/// The first access to Instance looks up the object tagged Canvas, so that object must already
	/// exist in the scene at that point.
	/// </summary>
	public CanvasBlocker()
	{
		var canvasGameObject = GameObject.FindGameObjectWithTag("Canvas");
		this._raycaster = canvasGameObject.GetComponent<BaseRaycaster>();

	}

	private bool _blockRaycaster
	{
		get
		{
			// True if any source currently blocks; an empty dictionary means nothing is blocked.
			foreach (var item in _blockRaycasterClass.Values)
			{
				if (item)
				{
					return true;
				}
			}
			return false;
		}
	}

	public void BlockRaycaster(bool block, string sourceType)
	{
		if (!_blockRaycasterClass.ContainsKey(sourceType))
		{
			_blockRaycasterClass.Add(sourceType, false);
		}
		_blockRaycasterClass[sourceType] = block;
		// Example: A blocks, B blocks, then A releases; B still blocks, so the raycaster stays
		// disabled until B releases as well.
		this._raycaster.enabled = !_blockRaycaster;
	}


}
