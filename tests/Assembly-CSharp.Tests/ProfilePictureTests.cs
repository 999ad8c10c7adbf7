/*
 * Drives the running app through Device clicks and FrameLoop waits to exercise the own profile
 * picture. It covers picking a gallery JPEG, how the crop view applies its EXIF orientation,
 * saving to the server, the wide view and removal. Each test starts on Home and writes its JPEG to
 * a per-instance temporary file, which Device.Photo hands to the gallery. Dispose deletes that
 * file and backs out of whatever level, popup or edit mode is still open, ending on Home's Party
 * tab.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using Example;
using UnityEngine;
using UnityEngine.UI;
using wordox.model;
using Xunit;

namespace Assembly_CSharp.Tests
{
	/// <summary>The own profile's picture on Home: changed from a gallery picture through the crop view, zoomed, removed.</summary>
	[Collection("App")]
	public class ProfilePictureTests : System.IDisposable
	{
		private const string PANEL = "Home/Content/ProfileMePanel/";
		/// <summary>
		/// xUnit builds a new instance for each test, so the GUID gives each test its own file.
		/// </summary>
		private readonly string _file = Path.Combine(Path.GetTempPath(), "profile-" + System.Guid.NewGuid().ToString("N") + ".jpg");

		public ProfilePictureTests()
		{
			AppFixture.OnHome();
		}

		[Fact]
		public void PictureIsChangedFromTheGalleryThenRemoved()
		{
			// The picture is 64 by 48 with orientation 6, so the crop view has to turn it to show
			// it upright.
			PickFromGallery(RotatedJpeg(64, 48, 6));
			// EXIF orientation 6: the picture is shown turned a quarter to the right
			Assert.Equal(270f, Device.Find("ProfilePictureEdit/Picture").transform.localRotation.eulerAngles.z, 1);
			Assert.Null(Device.Click("ProfilePictureEdit/Validate"));
			AppFixture.Settle("Home");
			// This crop is compared later with the picture the server serves and with the texture
			// in the wide popup.
			Texture2D crop = Svc<SvcProfile>.Instance.tempPicture;

			Assert.Null(Device.Click(PANEL + "Edit/Save"));
			// Save uploads the crop, and the wait ends once the local player has a picture URL and
			// the device is idle. RunUntil returns false if that doesn't happen within its limit
			// of 10.
			Assert.True(FrameLoop.RunUntil(() => !string.IsNullOrEmpty(AppContext.instance.localPlayer.pictureUrl) && !Device.Busy(), 10));
			var served = new Texture2D(1, 1);
			using (var http = new HttpClient()) Assert.True(served.LoadImage(http.GetByteArrayAsync(AppContext.instance.localPlayer.pictureUrl).Result));
			// Only the sizes are compared, because a decoded JPEG need not match the crop pixel
			// for pixel. LoadImage resizes the 1x1 texture to the image it reads.
			Assert.Equal(new[] { crop.width, crop.height }, new[] { served.width, served.height });

			Assert.Null(Device.Click(PANEL + "Header/Picture"));
			// The wide popup must show the very same texture object, not a copy of it.
			Assert.Same(crop, Device.Find("WidePicturePopup/Picture").GetComponent<RawImage>().texture);
			Assert.Null(Device.Click("WidePicturePopup"));

			OpenPictureMenu();
			Assert.Null(Device.Click("ProfilePicturePopup/Menu/Remove"));
			Assert.True(FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.ContainsPopup("ConfirmRemovePicture") && !Device.Busy(), 5));
			// Confirming only marks the picture for removal; the Save click after it is what
			// clears the URL.
			Assert.Null(Device.Click("ConfirmRemovePicture/Valid"));
			Assert.True(FrameLoop.RunUntil(() => !Svc<SvcPopup>.Instance.ContainsPopup("ConfirmRemovePicture") && !Device.Busy(), 5));
			Assert.Null(Device.Click(PANEL + "Edit/Save"));
			Assert.True(FrameLoop.RunUntil(() => string.IsNullOrEmpty(AppContext.instance.localPlayer.pictureUrl) && !Device.Busy(), 10));
			OpenPictureMenu();
			// With no picture left, the menu no longer offers Remove.
			Assert.Null(Device.Find("ProfilePicturePopup/Menu/Remove"));
			Assert.Null(Device.Click("ProfilePicturePopup/Menu/Cancel"));
		}

		/// <summary>A picture taken mirrored (EXIF orientation 2) is shown mirrored, and its crop is saved as shown.</summary>
		[Fact]
		public void MirroredPictureIsCroppedAsShown()
		{
			Texture2D picture = PickFromGallery(RotatedJpeg(64, 64, 2));
			Assert.Equal(-1f, Device.Find("ProfilePictureEdit/Picture").transform.localScale.x);
			for (int x = 0; x < picture.width; x++)
				for (int y = 0; y < picture.height; y++) picture.SetPixel(x, y, x < picture.width / 2 ? Color.clear : Color.white);
			Assert.Null(Device.Click("ProfilePictureEdit/Validate"));
			AppFixture.Settle("Home");
			Texture2D crop = Svc<SvcProfile>.Instance.tempPicture;
			// the picture's right half is shown on the left
			Assert.Equal(Color.white, crop.GetPixel(0, crop.height / 2));
			Assert.Equal(Color.clear, crop.GetPixel(crop.width - 1, crop.height / 2));
		}

		/// <summary>The picture menu's gallery answering the JPEG, up to the crop view; the picture it shows.</summary>
		private Texture2D PickFromGallery(byte[] jpeg)
		{
			File.WriteAllBytes(_file, jpeg);
			OpenPictureMenu();
			// This requires that no picture is set, since the menu shows Remove only when one
			// exists.
			Assert.False(Device.Find("ProfilePicturePopup/Menu/Remove") != null);
			// The photo must be registered before Gallery is clicked, so that the gallery answers
			// with this file.
			Assert.Null(Device.Photo(_file));
			Assert.Null(Device.Click("ProfilePicturePopup/Menu/Gallery"));
			// The permission prompt is optional. If it doesn't open within the limit of 2, the
			// flow goes on without it.
			if (FrameLoop.RunUntil(() => Svc<SvcPopup>.Instance.ContainsPopup("PermissionAskPopup") && !Device.Busy(), 2))
				Assert.Null(Device.Click("PermissionAskPopup/Valid"));
			AppFixture.Settle("ProfilePictureEdit");
			// The crop view's texture is filled in only after the level has settled, so the test
			// waits for it before returning it.
			Assert.True(FrameLoop.RunUntil(() => Device.Find("ProfilePictureEdit/Picture").GetComponent<RawImage>().texture != null && !Device.Busy(), 5));
			return (Texture2D)Device.Find("ProfilePictureEdit/Picture").GetComponent<RawImage>().texture;
		}

		/// <summary>The profile tab in edit mode, its picture button, then the picture menu.</summary>
		private static void OpenPictureMenu()
		{
			// The tab and edit-button steps are skipped when the panel is already in edit mode.
			if (Device.Find(PANEL + "Edit") == null)
			{
				Assert.Null(Device.Click("Home/Tabs/Profile"));
				FrameLoop.RunUntil(() => !Device.Busy(), 5);
				// The explanation popup is closed only if it is showing, since it can block the
				// edit button.
				if (Svc<SvcPopup>.Instance.ContainsPopup("POPUP_PROFILE_EXPLANATION_KEY")) Assert.Null(Device.Click("POPUP_PROFILE_EXPLANATION_KEY/ValidSingle"));
				Assert.Null(Device.Click(PANEL + "EditButton"));
			}
			Assert.Null(Device.Click(PANEL + "Edit/Picture"));
			Assert.Null(Device.Click("ProfilePicturePopup/Picture"));
		}

		/// <summary>A JPEG whose EXIF block gives its orientation (e.g. 6: taken turned a quarter).</summary>
		private static byte[] RotatedJpeg(int width, int height, byte orientation)
		{
			byte[] jpeg = new Texture2D(width, height).EncodeToJPG();
			byte[] app1 = { 0xFF, 0xE1, 0, 34, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0,
				(byte)'I', (byte)'I', 42, 0, 8, 0, 0, 0, 1, 0, 0x12, 0x01, 3, 0, 1, 0, 0, 0, orientation, 0, 0, 0, 0, 0, 0, 0 };
			// The EXIF segment goes right after the first two bytes of the encoded JPEG, ahead of
			// the encoder's own segments.
			return jpeg.Take(2).Concat(app1).Concat(jpeg.Skip(2)).ToArray();
		}

		public void Dispose()
		{
			File.Delete(_file);
			// The test may end inside the crop view, so this goes back to Home before closing any
			// popup or edit mode.
			if (WordoxAppRoot.root.getCurrentLevelName() != "Home") WordoxAppRoot.root.GoBack();
			AppFixture.Settle("Home");
			if (Device.Find("ProfilePicturePopup") != null) Svc<SvcProfile>.Instance.HideEditPicture();
			// Cancelling leaves edit mode without saving, which keeps unsaved picture changes from
			// reaching the next test.
			if (Device.Find(PANEL + "Edit") != null) Assert.Null(Device.Click(PANEL + "Edit/Cancel"));
			Device.Click("Home/Tabs/Party");
			AppFixture.Settle("Home");
		}
	}
}
