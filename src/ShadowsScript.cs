/*
 * Keeps sprite drop shadows for a set of objects. createShadows makes count empty GameObjects with
 * SpriteRenderers under this transform, and setObject binds each slot to an object whose first
 * child supplies its SpriteMask sprite. Update then copies that child's position offset by (+0.1,
 * -0.1), its rotation and a combined scale every frame. createShadows must run before setObject,
 * and every slot up to count needs a setObject call before Update runs.
 */
using UnityEngine;

public class ShadowsScript : MonoBehaviour
{
	private Transform[] ownersParent;

	private Transform[] owners;
	private GameObject[] shadows;
	private Sprite[] images;

	private int _iShadowsCnt;

    void Start()
    {
        
    }

    void Update()
    {
		for(int i = 0; i < _iShadowsCnt; i++) {
			shadows[i].transform.position = new Vector3( owners[i].position.x + 0.1f, owners[i].position.y - 0.1f, owners[i].position.z );
			shadows[i].transform.rotation = owners[i].rotation;
			// The scale is the child's local scale times the bound object's local scale, so 0.5 ×
			// 2 gives 1.
			shadows[i].transform.localScale = new Vector3( owners[i].localScale.x * ownersParent[i].localScale.x, owners[i].localScale.y * ownersParent[i].localScale.y, owners[i].localScale.z * ownersParent[i].localScale.z );
		}
    }

	public void createShadows(int count) {
		_iShadowsCnt = count;

		ownersParent = new Transform[count];
		shadows = new GameObject[count];
		images = new Sprite[count];
		owners = new Transform[count];
		for(int i = 0; i < count; i++) {
			shadows[i] = new GameObject();
			shadows[i].transform.SetParent( transform );
			shadows[i].AddComponent<SpriteRenderer>();
		}
	}

	public void setObject(int idx, GameObject go ) {
		ownersParent[idx] = go.transform;
		owners[idx] = go.transform.GetChild(0).transform;
		shadows[idx].GetComponent<SpriteRenderer>().sprite = go.transform.GetChild(0).GetComponent<SpriteMask>().sprite;
		shadows[idx].transform.position = new Vector3( owners[idx].position.x + 0.1f, owners[idx].position.y - 0.1f, owners[idx].position.z );
		shadows[idx].transform.rotation = owners[idx].rotation;
		shadows[idx].transform.localScale = new Vector3( owners[idx].localScale.x * go.transform.localScale.x, owners[idx].localScale.y * go.transform.localScale.y, owners[idx].localScale.z * go.transform.localScale.z );
	}
}
