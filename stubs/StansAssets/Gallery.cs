// Stand-in for Stan's Assets' camera/gallery plug-ins (AndroidCamera, IOSCamera, GallerySaveResult,
// UM_ImageSaveResult): nothing is stored. A save is recorded in Saved and, on Android, answered at once through
// OnImageSaved: it succeeds only when the host says a gallery is there (GalleryAvailable), with the path
// "<name>_<n>.png" (n = the save's number), else it fails with no path.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GallerySaveResult : SA.Common.Models.Result {
	public string imagePath;

	public GallerySaveResult(string imagePath, bool succeeded) {
		this.imagePath = imagePath;
		IsSucceeded = succeeded;
	}
}

public class UM_ImageSaveResult : SA.Common.Models.Result {
	public string imagePath;

	public UM_ImageSaveResult(string imagePath, bool succeeded) {
		this.imagePath = imagePath;
		IsSucceeded = succeeded;
	}
}

public class AndroidCamera {
	public struct SavedImage {
		public Texture2D Image;
	}

	public static bool GalleryAvailable;
	public static readonly List<SavedImage> Saved = new List<SavedImage>();

	public event Action<GallerySaveResult> OnImageSaved;

	public void SaveImageToGallery(Texture2D image, string name) {
		string path = GalleryAvailable ? name + "_" + (Saved.Count + 1) + ".png" : null;
		Saved.Add(new SavedImage { Image = image });
		Action<GallerySaveResult> saved = OnImageSaved;
		if (saved != null) saved(new GallerySaveResult(path, path != null));
	}
}

public class IOSCamera {
	public static readonly List<Texture2D> Saved = new List<Texture2D>();

	public void SaveTextureToCameraRoll(Texture2D image) { Saved.Add(image); }
}
