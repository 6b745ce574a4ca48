/*
 * Collects the cell objects placed under this object into a list and answers grid lookups: by
 * child name, by direct list index, or as a random non-wall cell. Awake sets the shared instance,
 * while only Start fills the list, so the fast and random lookups need Start to have run.
 */
using UnityEngine;
using System.Collections.Generic;

public class Map : MonoBehaviour {
    private static Map _instance;
    public int GridWidth;

    public int GridHeight;

    public int CellSize;

    private List<GameObject> _cells;

    public static Map Instance {
        get {
            return _instance;
        }
    }

    void Awake() {

        _instance = this;
        _cells = new List<GameObject>();
    }

    // Use this for initialization
    void Start() {
        for (int i = 0; i < GridWidth; i++)
        {
            for (int j = 0; j < GridHeight; j++)
            {
                GameObject go = GetCell(i, j);
                if (go)
                {
                    _cells.Add(go);
                    go.GetComponent<Cell>().X = i;
                    go.GetComponent<Cell>().Z = j;
                }
            }
        
        }
    }

    // Update is called once per frame
    void Update() {

    }
    public GameObject GetCell(int x, int z)
    {
        Transform t = transform.FindChild(string.Format("cell_x{0}_z{1}", x, z));
        if (t)
        {
            return t.gameObject;
        }
        return null;
    }

    public Cell FastGetCell(int x, int z) {
        if (x < 0 || x >= GridWidth || z < 0 || z >= GridHeight) {
            return null;
        }
        // The index is x * GridHeight + z, matching the x-then-z order in which Start adds cells;
        // e.g. GridHeight 10, x 2, z 3 gives 23.
        return _cells[x * GridHeight + z].GetComponent<Cell>();
    }

    public Cell GetFreeCell() {
        List<Cell> free = new List<Cell>();
        for (int i = 0; i < _cells.Count; i++)
        {
            Cell c = _cells[i].GetComponent<Cell>();
            if (c.IsWall)
            {
                continue;
            }
            free.Add(c);
        }
        // With no non-wall cells, Random.Range(0,0) yields 0 and the indexing throws.
        return free[Random.Range(0,free.Count)];
    }

}
