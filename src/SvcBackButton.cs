/*
 * Routes the Escape key, which stands for the back button, to a list of named layers, each holding
 * a multicast Action. Update reacts only after SetActive(true), and Fire invokes only the last
 * layer in the list, so the most recently added layer shadows the ones before it. Layers are
 * structs, so every edit copies the entry, changes it and writes it back into the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SvcBackButton : Svc<SvcBackButton>
{
	/// <summary>
	/// Value type: changing a copy taken from _layers does not change the entry stored in the list.
	/// </summary>
	public struct BackButtonEventLayer
	{
		public string Name;
		public Action Actions;

		public BackButtonEventLayer(string name)
		{
			Name = name;
			Actions = null;
		}
	}

	// Constructor
	public SvcBackButton()
	{
		_layers = new List<BackButtonEventLayer>();

	}

	private List<BackButtonEventLayer> _layers;

	/// <summary>
	/// False by default, so the key is ignored until SetActive(true) is called.
	/// </summary>
	private bool _active;

	/// <summary>
	/// Add a layer in the last position of the list
	/// </summary>
	/// <param name="name"></param>
	public void AddLayer(string name)
	{
		//Check if layer exists, if does => error
		for (int i = _layers.Count - 1; i >= 0; i--)
		{
			if (_layers[i].Name == name)
			{
				Debug.LogWarningFormat("SvcBackButton : Layer '{0}' already exists => can't create.", name);
				return;
			}
		}

		//If not exists => create it
		BackButtonEventLayer l = new BackButtonEventLayer(name);
		// The empty delegate keeps Actions non-null, so Fire can count and invoke it before any
		// action has been added.
		l.Actions = delegate() { };

		_layers.Add(l);
		Debug.LogFormat("SvcBackButton : Layer '{0}' created.", name);
	}

	/// <summary>
	/// Remove the layer from the list
	/// </summary>
	/// <param name="name"></param>
	public void RemoveLayer(string name)
	{
		for (int i = _layers.Count - 1; i >= 0; i--)
		{
			if (_layers[i].Name == name)
			{
				_layers.Remove(_layers[i]);
				Debug.LogFormat("SvcBackButton : Layer '{0}' removed.", name);
				return;
			}
		}
		Debug.LogWarningFormat("SvcBackButton : Layer '{0}' not found => Can't remove.", name);
	}

	public void AddActionToLayer(Action act, string layerName)
	{
		for (int i = _layers.Count - 1; i >= 0; i--)
		{
			if (_layers[i].Name == layerName)
			{
				BackButtonEventLayer l = _layers[i];
				l.Actions += act;
				// Writing the copy back is required; without it the added action would be lost.
				_layers[i] = l;
				Debug.LogFormat("SvcBackButton : Action added to layer '{0}'.", layerName);
				return;
			}
		}
		
		//If not exists => create it
		BackButtonEventLayer layer = new BackButtonEventLayer(layerName);
		// A layer created here starts from null, so its Actions holds only act.
		layer.Actions += act;

		_layers.Add(layer);
		Debug.LogFormat("SvcBackButton : Action added to layer '{0}'. Layer didn't exist => created.", layerName);
	}

	public void RemoveActionFromLayer(Action act, string layerName)
	{
		for (int i = _layers.Count - 1; i >= 0; i--)
		{
			if (_layers[i].Name == layerName)
			{
				BackButtonEventLayer l = _layers[i];
				l.Actions -= act;
				_layers[i] = l;
				Debug.LogFormat("SvcBackButton : Action removed from layer '{0}'.", layerName);

				// A layer from AddLayer keeps its empty delegate after removal and stays in the
				// list. A layer created by AddActionToLayer becomes null when its last action is
				// removed, and is then deleted. An unknown layer name changes nothing.
				if (_layers[i].Actions == null || _layers[i].Actions.GetInvocationList().Length == 0)
				{
					_layers.Remove(_layers[i]);
					Debug.LogFormat("SvcBackButton : No more action in layer '{0}' => deleted.", layerName);
				}
				return;
			}
		}
	}
	
	public override void Update()
	{
		if (_active && Input.GetKeyDown(KeyCode.Escape))
		{
			Fire();
		}
	}

	private void Fire()
	{
		if (_layers.Count > 0)
		{
			Debug.LogFormat("SvcBackButton : Layer '{0}' fired - {1} action(s) called", _layers[_layers.Count - 1].Name, _layers[_layers.Count - 1].Actions.GetInvocationList().Length);
			// Only the topmost layer's actions run; the layers below it are not invoked.
			_layers[_layers.Count - 1].Actions();
		}
		else
		{
			Debug.Log("No layer to fire");
		}
	}

	public void SetActive(bool active)
	{
		Debug.LogFormat("SvcBackButton : Set active {0}", active.ToString());
		_active = active;
	}
}
