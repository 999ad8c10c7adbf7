/*
 * Loads a picture from a URL passed as a view parameter and shows it behind a fixed crop circle.
 * The user can drag and pinch the picture, and on validation the area under the circle is copied
 * into a new square texture. Init runs as a coroutine from OnStart: it reads the JPEG's EXIF
 * orientation, turns or mirrors the RectTransform to match, and sets the starting, minimum and
 * maximum scale. Update stays inert until the view is initialized. After that, each frame it
 * recomputes a clamped target scale and position. TouchStateChanged picks the edit state from the
 * touch count, and each state moves the picture toward or around that target. Validation is
 * accepted only in Idle; CreateProfilePicture then samples the source pixels with the EXIF
 * transform undone, stores the result on the profile service, and Close leaves the view.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

using wordox.globals;

using wordox.game.util;

public class ProfilePictureEdit : WordoxViewManager
{
	//PRIVATE ENUM
	private enum PictureEditState
	{
		/// <summary>
		/// Idle means no touch and no leftover motion; FreeMove covers coasting after release and
		/// the pull back into bounds.
		/// </summary>
		Idle,
		Move,
		MoveAndScale,
		FreeMove,
		AutoCorect
	}

	#region INSPECTOR

	//Display
	[SerializeField] protected RawImage _picture = null;

	//Picture
	private string _pictureUrl;
	/// <summary>
	/// Zoom is carried by sizeDelta (texture size times _scale), while localScale holds only the
	/// EXIF mirroring (-1 on one axis), so the two never overwrite each other.
	/// </summary>
	private RectTransform _pictureTransform;

	/// <summary>
	/// EXIF orientation 1 to 8; values 5 to 8 include a quarter turn, so texture width and height
	/// swap on screen, and any other value is handled like 1.
	/// </summary>
	private int _exifOrientation;

	//Editing state
	private PictureEditState _editState;

	/// <summary>
	/// When the picture is in bounds, _freeViscosity damps coasting speed per second. When it is
	/// out of bounds, the acceleration factor and the heavier viscosity act as a damped spring
	/// toward the target. At 60 fps (dt about 0.0167), a viscosity of 2 multiplies speed by about
	/// 0.967 each frame.
	/// </summary>
	private float _freeViscosity = 2f;
	private float _freeOverMoveViscosity = 8f;
	private float _freeOverMoveAccFactor = 40f;
	private float _freeScaleSpeedFactor = 5f;

	//MOVE & SCALE
	private float _scale;
	/// <summary>
	/// _scale is interface units per texture pixel. _minScale keeps the shorter texture side at
	/// least 514 units, which is 2 × (255 + 2). _maxScale is 1.25, or the initial cover scale if
	/// that is larger.
	/// </summary>
	private float _minScale;
	private float _maxScale;

	/// <summary>
	/// Captured when a second finger lands; the pinch scale follows the ratio of the current finger
	/// distance to this one.
	/// </summary>
	private float _initPictureScale;
	private float _initTouchesDist;

	/// <summary>
	/// Drag anchors; the position is always anchor plus touch offset, so per-frame deltas never
	/// accumulate drift.
	/// </summary>
	private Vector3 _initPicturePos;
	private Vector3 _initTouchPos;

	private Vector3 _newPicturePos;

	private Vector3 _pictureMovement;
	/// <summary>
	/// Velocity in interface units per second; _previousPos is last frame's position, used to get
	/// the release speed.
	/// </summary>
	private Vector3 _freeSpeed;
	private Vector3 _previousPos;
	/// <summary>
	/// Recomputed at the start of every Update as the nearest in-bounds position and the clamped
	/// scale.
	/// </summary>
	private Vector3 _targetPos;
	private float _targetScale;

	//Target
	private int _interfaceHeight = 1136;
	/// <summary>
	/// The interface is treated as 1136 units tall on any screen; the crop circle has radius 255 in
	/// those units, and the saved picture aims at 320 pixels across.
	/// </summary>
	private int _circleRadius = 255;
	private int _profilePictureSize = 320;

	//Open Profile
	private bool _openProfileOnQuit;

	#endregion
	//PUBLIC FONCTION
	protected override void OnAwake ()
	{

	}

	protected override void OnStart ()
	{
		StartCoroutine(Init());
	}

	/// <summary>
	/// "url" gives the picture location, and "profile" says whether to reopen the profile on close;
	/// any other key returns false. bool.Parse accepts the "True"/"False" text that
	/// ProfilePicturePopup sends.
	/// </summary>
	protected override bool parseInitParam (string key, string val)
	{
		if ( key == "url" )
		{
			_pictureUrl = val;
		}
		else if ( key == "profile" )
		{
			_openProfileOnQuit = bool.Parse( val );
		}
		else
		{
			return false;
		}

		return true;
	}

	protected IEnumerator Init ()
	{
		// The spinner is hidden again only at the end of this coroutine.
		Svc<SvcSpinner>.Instance.showSpinner( "ResizePicture", false, false );
		//WWW to get Picture
		WWW www = new WWW( _pictureUrl );
		// The 4x4 size is only a placeholder; LoadImageIntoTexture resizes the texture to the
		// downloaded image.
		Texture2D tex = new Texture2D( 4, 4 );

		while ( !www.isDone )
		{
			// Yielding 0 waits one frame per check.
			yield return 0;
		}

		www.LoadImageIntoTexture( tex );
		//apply picture to Image
		_picture.texture = tex;

		//Picture Init
		ExifLib.JpegInfo jpi = ExifLib.ExifReader.ReadJpeg( www.bytes, "Foo" );
		_exifOrientation = jpi.Orientation;

		www.Dispose();
		www = null;

		// Position and rotation are reset first so the Rotate calls below start from identity.
		_pictureTransform = _picture.rectTransform;
		_pictureTransform.localPosition = Vector2.zero;
		_pictureTransform.localRotation = Quaternion.identity;

		// Screen width in interface units. For example, 1080x1920 gives 1080 × 1136 / 1920 = 639.
		float interfaceWidth = ( float )Screen.width * ( float )_interfaceHeight / Screen.height;

		switch ( _exifOrientation )
		{
			case 1:
			default:
                // Cover scale: the larger ratio makes the picture fill the interface both ways. A
                // 3000x4000 texture on that screen gives max(1136/4000 = 0.284, 639/3000 = 0.213)
                // = 0.284.
                _scale = Mathf.Max(( float )_interfaceHeight / ( float )tex.height, interfaceWidth / tex.width);
				break;
			case 2:
				//MIRRORED
                _scale = Mathf.Max(( float )_interfaceHeight / ( float )tex.height, interfaceWidth / tex.width);
				_pictureTransform.localScale = new Vector3( -1f, 1f, 1f );
				break;
			case 3:
				//ROTATED
				_scale = Mathf.Max(( float )_interfaceHeight / ( float )tex.height, interfaceWidth / tex.width);
				_pictureTransform.Rotate( 0, 0, 180 );
				break;
			case 4:
				//MIRRORED
				//ROTATED 180
				_scale = Mathf.Max(( float )_interfaceHeight / ( float )tex.height, interfaceWidth / tex.width);
				_pictureTransform.localScale = new Vector3( 1f, -1f, 1f );
				break;
			case 5:
				//MIRRORED
				//ROTATED 90
				_scale = Mathf.Max(( float )_interfaceHeight / ( float )tex.width, interfaceWidth / tex.height);
				_pictureTransform.Rotate( 0, 0, -90 );
				_pictureTransform.localScale = new Vector3( 1f, -1f, 1f );
				break;
			case 6:
				//ROTATED 90
				_scale = Mathf.Max(( float )_interfaceHeight / ( float )tex.width, interfaceWidth / tex.height);
				_pictureTransform.Rotate( 0, 0, -90 );
				break;
			case 7:
				//MIRRORED
				//ROTATED -90
				_scale = Mathf.Max(( float )_interfaceHeight / ( float )tex.width, interfaceWidth / tex.height);
				_pictureTransform.Rotate( 0, 0, 90 );
				_pictureTransform.localScale = new Vector3( 1f, -1f, 1f );
				break;
			case 8:
				//ROTATED -90
				_scale = Mathf.Max(( float )_interfaceHeight / ( float )tex.width, interfaceWidth / tex.height);
				_pictureTransform.Rotate( 0, 0, 90 );
				break;
		}

		// Taking the maximum keeps the starting scale from ever exceeding the allowed maximum.
		_maxScale = Mathf.Max( 1.25f, _scale );
		// For a 3000x4000 texture this gives max(514/4000 = 0.1285, 514/3000 = 0.171) = 0.171, so
		// the 3000-pixel side spans 514 units.
		_minScale = Mathf.Max(( _circleRadius + 2f ) * 2f / tex.height, ( _circleRadius + 2f ) * 2f / tex.width);

		_pictureTransform.sizeDelta = new Vector2( _scale * tex.width, _scale * tex.height );
        // Both anchors start at the centre, where localPosition was just set to zero.
        _previousPos = _initPicturePos = _pictureTransform.localPosition;
		_editState = PictureEditState.Idle;

		Svc<SvcSpinner>.Instance.hideSpinner( "ResizePicture", false, false );
		setInitialized( true );
	}

	public void OnTouch ()
	{
		TouchStateChanged();
	}

	/// <summary>
	/// Called on touch events, and from Update when the touch count no longer matches the state.
	/// With no touch, the release speed is the last frame's displacement over deltaTime. Speed
	/// above 300 units/s, or a position or scale outside bounds, starts FreeMove; otherwise the
	/// state is Idle. With one or more touches, the anchors are re-captured, so going from two
	/// fingers to one restarts the drag from the current spot without a jump. Only the first two
	/// touches count.
	/// </summary>
	private void TouchStateChanged ()
	{
		switch ( Input.touchCount )
		{
			case 0:
				_freeSpeed = ( _pictureTransform.localPosition - _previousPos ) / Time.deltaTime;
				if ( _freeSpeed.magnitude > 300f || _targetPos != _pictureTransform.localPosition || _targetScale != _scale )
				{
					_editState = PictureEditState.FreeMove;
				}
				else
				{
					_editState = PictureEditState.Idle;
				}

				break;
			case 1:
				_editState = PictureEditState.Move;
				_previousPos = _initPicturePos = _pictureTransform.localPosition;
				_initTouchPos = Input.GetTouch( 0 ).position;
				break;
			default:
				_editState = PictureEditState.MoveAndScale;

				_initPictureScale = _scale;
				_initTouchesDist = ( Input.GetTouch( 1 ).position - Input.GetTouch( 0 ).position ).magnitude;

				_previousPos = _initPicturePos = _pictureTransform.localPosition;
				_initTouchPos = ( Input.GetTouch( 0 ).position + Input.GetTouch( 1 ).position ) / 2f;
				break;
		}
	}

	/// <summary>
	/// Targets are computed before any movement, so this frame's pull-back uses bounds derived from
	/// the previous frame's position and the current scale.
	/// </summary>
	private void Update ()
	{
		if ( !isInitialized )
		{
			return;
		}

		_targetScale = GetTargetScale();
		_targetPos = GetTargetPosWithScale( _targetScale );

		switch ( _editState )
		{
			case PictureEditState.Move:
				if ( Input.touchCount != 1 )
				{
					TouchStateChanged();
				}
				else
				{
					UpdateMove( Input.GetTouch( 0 ).position );
				}

				break;
			case PictureEditState.MoveAndScale:
				if ( Input.touchCount < 2 )
				{
					TouchStateChanged();
				}
				else
				{
					UpdateScale();
					UpdateMove(( Input.GetTouch( 0 ).position + Input.GetTouch( 1 ).position ) / 2f );
				}

				break;
			case PictureEditState.FreeMove:
				// Inside bounds, GetTargetPosWithScale returns the position unchanged and
				// UpdateFreeMove snaps the scale when it is close, so these exact equalities do
				// become true.
				if ( _freeSpeed.magnitude <= 10f && _targetPos == _pictureTransform.localPosition && _targetScale == _scale )
				{
					_freeSpeed = Vector3.zero;
					TouchStateChanged();
				}
				else
				{
					UpdateFreeMove();
				}

				break;
		}
	}

	/// <summary>
	/// After placing the picture at anchor plus offset, the gap d to _targetPos is added back
	/// scaled by |d|/1136. A gap of 100 units is pulled back by 100 × 100 / 1136 = 8.8, while a
	/// 10-unit gap moves back only 0.09, so resistance grows with distance.
	/// </summary>
	private void UpdateMove ( Vector3 touchPos )
	{
		_previousPos = _pictureTransform.localPosition;
		_pictureTransform.localPosition = _initPicturePos + ScreenToInterface( touchPos - _initTouchPos );

		Vector3 elasticMovement = _targetPos - _pictureTransform.localPosition;
		elasticMovement.x *= Mathf.Abs( elasticMovement.x / _interfaceHeight );
		elasticMovement.y *= Mathf.Abs( elasticMovement.y / _interfaceHeight );

		_pictureTransform.localPosition += elasticMovement;
	}

	private void UpdateScale ()
	{
		// For example, a start scale of 0.3 with fingers moving from 200 to 300 pixels apart gives
		// 0.45. The value is not clamped here; FreeMove eases it into range after release.
		_scale = _initPictureScale * ( Input.GetTouch( 1 ).position - Input.GetTouch( 0 ).position ).magnitude / _initTouchesDist;
		_pictureTransform.sizeDelta = new Vector2( _scale * _picture.mainTexture.width, _scale * _picture.mainTexture.height );
	}

	private void UpdateFreeMove ()
	{
		// Scale eases exponentially toward the target at 5 per second and snaps once within 0.01.
		if ( Mathf.Abs( _targetScale - _scale ) < .01f )
		{
			_scale = _targetScale;
		}
		else
		{
			_scale += _freeScaleSpeedFactor * ( _targetScale - _scale ) * Time.deltaTime;
		}

		_pictureTransform.sizeDelta = new Vector2( _scale * _picture.mainTexture.width, _scale * _picture.mainTexture.height );

		if ( _targetPos == _pictureTransform.localPosition )
		{
			// In bounds, the speed only decays.
			_freeSpeed *= ( 1f - _freeViscosity * Time.deltaTime );
		}
		else
		{
			// Out of bounds, a spring term of 40 × gap pulls toward the target, and the heavier
			// damping of 8 keeps the return from oscillating much.
			_freeSpeed += _freeOverMoveAccFactor * Time.deltaTime * ( _targetPos - _pictureTransform.localPosition );
			_freeSpeed *= ( 1f - _freeOverMoveViscosity * Time.deltaTime );
		}

		_previousPos = _pictureTransform.localPosition;
		_pictureTransform.localPosition += _freeSpeed * Time.deltaTime;
	}

	private Vector3 GetTargetPos ()
	{
		return GetTargetPosWithScale( _scale );
	}

	/// <summary>
	/// Half the displayed size minus the circle radius is how far the centre may move on each axis
	/// while the picture still covers the circle. For a 3000x4000 texture at scale 0.3, the limits
	/// are 450 - 255 = 195 on x and 600 - 255 = 345 on y. Quarter-turn orientations swap width and
	/// height.
	/// </summary>
	private Vector3 GetTargetPosWithScale ( float scale )
	{
		int xCircle;
		int yCircle;

		if ( _exifOrientation >= 5 && _exifOrientation <= 8 )
		{
			xCircle = (( int )( scale * _picture.mainTexture.height ) >> 1 ) - _circleRadius;
			yCircle = (( int )( scale * _picture.mainTexture.width ) >> 1 ) - _circleRadius;
		}
		else
		{
			xCircle = (( int )( scale * _picture.mainTexture.width ) >> 1 ) - _circleRadius;
			yCircle = (( int )( scale * _picture.mainTexture.height ) >> 1 ) - _circleRadius;
		}

		Vector3 targetPosition = _pictureTransform.localPosition;
		targetPosition.x = Mathf.Clamp( targetPosition.x, -xCircle, xCircle );
		targetPosition.y = Mathf.Clamp( targetPosition.y, -yCircle, yCircle );

		return targetPosition;
	}

	private float GetTargetScale ()
	{
		return Mathf.Clamp( _scale, _minScale, _maxScale );
	}

	/// <summary>
	/// For example, on a 1920-pixel-tall screen a 100-pixel drag becomes 100 × 1136 / 1920 = 59.2
	/// units.
	/// </summary>
	private Vector3 ScreenToInterface ( Vector3 screenCoordinates )
	{
		//Coordinate on the effective screen, from 0 to interfaceHeight
		return screenCoordinates * ( float )_interfaceHeight / ( float )Screen.height;
	}

	/// <summary>
	/// Both back paths close without saving a picture.
	/// </summary>
	public void OnBackPressed ()
	{
		Close();
	}

	override public void OnBackClicked ()
	{
		Close();
	}

	public void OnValidatePressed ()
	{
		// Outside Idle the picture may be moving or out of bounds, so validation waits until it
		// settles.
		if ( _editState != PictureEditState.Idle )
		{
			return;
		}

		Svc<SvcProfile>.Instance.tempPicture = CreateProfilePicture();
		Close();
	}

	/// <summary>
	/// When the view came from the profile, going back is postponed until the profile service
	/// raises ReadyProfil; otherwise it happens at once.
	/// </summary>
	private void Close ()
	{
		if ( _openProfileOnQuit )
		{
			Svc<SvcProfile>.Instance.IgnoreNextViewChange();
			// Listening first, since a profile whose data is already loaded is ready at once.
			Svc<SvcProfile>.Instance.ReadyProfil.AddListener( destroyTuto );
			Svc<SvcProfile>.Instance.ShowMyProfile();
		}
		else
		{
			destroyTuto();
		}
	}

	/// <summary>
	/// The handler removes itself, so a later ReadyProfil event does not trigger a second GoBack.
	/// </summary>
	private void destroyTuto ()
	{
		WordoxAppRoot.root.GoBack();

		if ( Svc<SvcProfile>.Instance.ReadyProfil != null )
		{
			Svc<SvcProfile>.Instance.ReadyProfil.RemoveListener( destroyTuto );
		}
	}

	/// <summary>
	/// coefScale is interface units per texture pixel, and coefResize is output pixels per
	/// interface unit (320/510 = 0.627). coefMax, their product, is output pixels per texture
	/// pixel, capped at 1 so the picture is never upsampled. At scale 0.3: coefMax = 0.188,
	/// scaleRatio = 5.3125, fakeSize = 320 and size = 1700 source pixels. At scale 2: coefMax is
	/// capped to 1, coefResize = 0.5, fakeSize = 255 and size = 255.
	/// </summary>
	private Texture2D CreateProfilePicture()
	{
		float coefMax;
		float scaleRatio;

		//Rescale picture pixels color for profile picture scale
		float coefScale = _scale;
		float coefResize = _profilePictureSize / (2f * _circleRadius);

		coefMax = coefScale * coefResize;
		if ( coefMax > 1f )
		{
			coefMax = 1f;
			coefResize = coefMax / coefScale;
		}

		scaleRatio = 1f / coefMax;

		//ResultTexture (Texture2D where pixels are spread)
		int fakeSize;
		fakeSize = ( int ) ( coefResize * ( 2 * _circleRadius ));

		int size = ( int )( fakeSize * scaleRatio );

		//Source Texture
		Vector2 uv1 = ( Vector2 )( -_pictureTransform.localPosition / coefScale );
		float temp;

		Color[] texResult;
		Color[] texSource;
		// Both arrays are row-major: texResult is fakeSize squared and texSource is size squared.
		// Each output pixel takes the nearest source pixel, with no filtering.
		texResult = new Color[ fakeSize * fakeSize ];

		switch ( _exifOrientation )
		{
			case 1://Normal 
			default:

				//Center texture Correction
				uv1.x += _picture.mainTexture.width / 2;
				// The offset is turned into texture coordinates. Continuing the example, a
				// 3000x4000 texture gives (1400, 2200), and subtracting size/2 = 850 gives a block
				// starting at (550, 1350).
				uv1.y += _picture.mainTexture.height / 2;
				
				//Center circle correction
				uv1.x -= size / 2;
				uv1.y -= size / 2;
				
				//Set Reference Point = 255,255
				//The top left corner is the reference point of copy
				texSource = (( Texture2D ) _picture.mainTexture ).GetPixels(( int )uv1.x, ( int )uv1.y, size, size);
				for (int i = 0; i < fakeSize; i++) {
					for (int j = 0; j < fakeSize; j++) {
						// With scaleRatio 5.3125, output (i = 1, j = 2) reads source row 5, column
						// 10.
						texResult[i * fakeSize + j] = texSource[( int )( scaleRatio * i ) * size + ( int )( j * scaleRatio )];
					}
				}
				break;
			case 2://Mirror

				//Mirroring
				uv1.x = -uv1.x;
				
				//Center texture Correction
				uv1.x += _picture.mainTexture.width / 2;
				uv1.y += _picture.mainTexture.height / 2;
				
				//Center circle correction
				uv1.x -= size / 2;
				uv1.y -= size / 2;
				
				//Set Reference Point = 255,255
				//The top left corner is the reference point of copy
				texSource = (( Texture2D ) _picture.mainTexture ).GetPixels(( int )uv1.x, ( int )uv1.y, size, size );
				for ( int i = 0; i < fakeSize; i++ )
				{
					for ( int j = 0; j < fakeSize; j++ )
					{
						// Mirroring reverses the column index.
						texResult[i * fakeSize + j] = texSource[( int )( scaleRatio * i ) * size + ( size - 1 - ( int )( j * scaleRatio ))];
					}
				}
				break;
			case 3://180°

				//180 °
				uv1.x = -uv1.x;
				uv1.y = -uv1.y;
				
				//Center texture Correction
				uv1.x += _picture.mainTexture.width / 2;
				uv1.y += _picture.mainTexture.height / 2;
				
				//Center circle correction
				uv1.x -= size / 2;
				uv1.y -= size / 2;
				
				//Set Reference Point = 255,255
				//The top left corner is the reference point of copy
				texSource = (( Texture2D ) _picture.mainTexture ).GetPixels(( int )uv1.x, ( int )uv1.y, size, size );
				for ( int i = 0; i < fakeSize; i++ )
				{
					for ( int j = 0; j < fakeSize; j++ )
					{
						// A half turn reverses both row and column.
						texResult[i * fakeSize + j] = texSource[( size - 1 - ( int )( scaleRatio * i )) * size + ( size - 1 - ( int )( j * scaleRatio ))];
					}
				}
				
				break;
			case 4://Mirror Rotated 180°

				uv1.y = -uv1.y;
				
				//Center texture Correction
				uv1.x += _picture.mainTexture.width / 2;
				uv1.y += _picture.mainTexture.height / 2;
				
				//Center circle correction
				uv1.x -= size / 2;
				uv1.y -= size / 2;
				
				//Set Reference Point = 255,255
				//The top left corner is the reference point of copy
				texSource = (( Texture2D ) _picture.mainTexture ).GetPixels(( int )uv1.x, ( int )uv1.y, size, size );
				for ( int i = 0; i < fakeSize; i++ )
				{
					for ( int j = 0; j < fakeSize; j++ )
					{
						// This orientation reverses only the row index.
						texResult[i * fakeSize + j] = texSource[( size - 1 - ( int )( scaleRatio * i )) * size + ( int )( j * scaleRatio )];
					}
				}
				
				break;
			case 5://-90° Mirror Rotated -90

				//-90°
				temp = uv1.x;
				uv1.x = -uv1.y;
				uv1.y = -temp;

				//Center texture Correction
				uv1.x += _picture.mainTexture.width / 2;
				uv1.y += _picture.mainTexture.height / 2;

				//Center circle correction
				uv1.x -= size / 2;
				uv1.y -= size / 2;

				//Set Reference Point = 255,255
				//The top left corner is the reference point of copy
				texSource = (( Texture2D ) _picture.mainTexture ).GetPixels(( int )uv1.x, ( int )uv1.y, size, size );
				for ( int i = 0; i < fakeSize; i++ )
				{
					for ( int j = 0; j < fakeSize; j++ )
					{
						// Rows and columns are swapped to undo the quarter turn; the source index
						// reverses axes depending on the direction of the turn and the mirroring.
						texResult[i * fakeSize + j] = texSource[( size - 1 - ( int )( scaleRatio * j )) * size + ( size - 1 - ( int )( i * scaleRatio ))];
					}
				}
				break;
			case 6://90°

				//90°
				temp = uv1.x;
				uv1.x = -uv1.y;
				uv1.y =  temp;
				
				//Center texture Correction
				uv1.x += _picture.mainTexture.width / 2;
				uv1.y += _picture.mainTexture.height / 2;
				
				//Center circle correction
				uv1.x -= size / 2;
				uv1.y -= size / 2;
				
				//Set Reference Point = 255,255
				//The top left corner is the reference point of copy
				texSource = (( Texture2D ) _picture.mainTexture ).GetPixels(( int )uv1.x, ( int )uv1.y, size, size );
				for ( int i = 0; i < fakeSize; i++ )
				{
					for ( int j = 0; j < fakeSize; j++ )
					{
						// The row comes from j and the column, reversed, from i, which undoes a
						// quarter turn in the opposite direction to orientation 8.
						texResult[i * fakeSize + j] = texSource[( int )( scaleRatio * j ) * size + ( size - 1 - ( int )( i * scaleRatio ))];
					}
				}
				break;
			case 7://90°  Mirror Rotated 90.

				//90
				temp = uv1.x;
				uv1.x = uv1.y;
				uv1.y = temp;
				
				//Center texture Correction
				uv1.x += _picture.mainTexture.width / 2;
				uv1.y += _picture.mainTexture.height / 2;
				
				//Center circle correction
				uv1.x -= size / 2;
				uv1.y -= size / 2;
				
				//Set Reference Point = 255,255
				//The top left corner is the reference point of copy
				texSource = (( Texture2D ) _picture.mainTexture ).GetPixels(( int )uv1.x, ( int )uv1.y, size, size );
				for ( int i = 0; i < fakeSize; i++ )
				{
					for ( int j = 0; j < fakeSize; j++ )
					{
						texResult[i * fakeSize + j] = texSource[( int )( scaleRatio * j ) * size + ( int )( i * scaleRatio )];
					}
				}
				break;
			case 8://Rotated -90°

				//90
				temp = uv1.x;
				uv1.x =  uv1.y;
				uv1.y = -temp;
				
				//Center texture Correction
				uv1.x += _picture.mainTexture.width / 2;
				uv1.y += _picture.mainTexture.height / 2;
				
				//Center circle correction
				uv1.x -= size / 2;
				uv1.y -= size / 2;
				
				//Set Reference Point = 255,255
				//The top left corner is the reference point of copy
				texSource = (( Texture2D ) _picture.mainTexture ).GetPixels(( int )uv1.x, ( int )uv1.y, size, size );
				for ( int i = 0; i < fakeSize; i++ )
				{
					for ( int j = 0; j < fakeSize; j++ )
					{
						texResult[i * fakeSize + j] = texSource[( size - 1 - ( int )( scaleRatio * j )) * size + ( int )( i * scaleRatio )];
					}
				}
				break;
		}

		// Apply uploads the new pixels; without it the texture would still hold its default
		// content when drawn.
		Texture2D pictureReturn = new Texture2D(fakeSize, fakeSize);
		pictureReturn.SetPixels(texResult);
		pictureReturn.Apply();
		return pictureReturn;
	}
}
