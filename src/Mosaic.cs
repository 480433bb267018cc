/*
 * Pixelates the camera image through _mat. SetMosaic raises _uScale from 0.001 by 0.004 per 0.033
 * s step to 0.061, calls the middle callback, then steps back down. The component is enabled only
 * during this ramp and is disabled before the end callback runs.
 */
using UnityEngine;
using System.Collections;

public class Mosaic : MonoBehaviour {
	public Material _mat;
	public delegate void CompleteMosaicCallback();
	private float _mosaicSize;

	// Use this for initialization
	void Start () {
		_mosaicSize = 0.0f;
		this.enabled = false;
	}

	// Update is called once per frame
	void Update () {
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination) {
		_mat.SetFloat("_uScale",_mosaicSize);
		Graphics.Blit(source, destination, _mat);
	}

	public IEnumerator SetMosaic( CompleteMosaicCallback midCallback, CompleteMosaicCallback endCallback ) {
		_mosaicSize = 0.001f;
		this.enabled = true;
		for(int i = 0; i < 15; ++i) {
			_mosaicSize += 0.004f;
			yield return new WaitForSeconds( 0.033f );
		}

		if(midCallback != null)
		{
			midCallback();
		}

		for(int i = 0; i < 15; ++i) {
			_mosaicSize -= 0.004f;
			yield return new WaitForSeconds( 0.033f );
		}

		this.enabled = false;

		if(endCallback != null)
		{
			endCallback();
		}
	}
}
