using UnityEngine;
using System.Collections.Generic;  // import List

/**
 * Criador de mapa.
 */
[ExecuteInEditMode]
public class MapEditor : MonoBehaviour
{

    public int GridWidth;

    public int GridHeight;

    public int CellSize;

    private List<GameObject> _cells;

    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
        _cells = new List<GameObject>();
        //The cells laid out before stay with the scene
        if (transform.FindChild("cell_x0_z0"))
        {
            return;
        }
        for (int i = 0; i < GridWidth; i++)
        {
            for (int j = 0; j < GridHeight; j++)
            {
                GameObject o = new GameObject();
                // Example: CellSize 2 and (i=3, j=4) place the cell at (6, 0, 8).
                o.transform.position = new Vector3(i * CellSize, 0, j * CellSize);
                _cells.Add(o);
                // Map.GetCell finds cells through this exact name format, so the two must match.
                o.name = string.Format("cell_x{0}_z{1}", i, j);
                o.transform.parent = this.transform;
                o.AddComponent<Cell>();
            }
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
