/*
 * Keeps a click callback and a content type from Init. OnBuyClick passes the type to that callback
 * and does nothing before Init.
 */
using unity.uCommons.store;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class VideoEntryController : MonoBehaviour {
    private UnityAction<ProductContentType> _onClick;
    private ProductContentType _type;
	public void Init(UnityAction<ProductContentType> onClick, ProductContentType type) {
        _onClick = onClick;
        _type = type;
    }
    public void OnBuyClick() {
        if(_onClick != null) _onClick(_type);
    }
}
