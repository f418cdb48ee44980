/*
 * Builds the board at start: one _tile copy per cell at integer positions, x from 0 to _rows-1 and
 * y from 0 to _cols-1, parented to this object.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{
    [SerializeField]
    private GameObject _tile;

    [SerializeField]
    int _rows = 5;
    [SerializeField]
    int _cols = 5;

    #region Methods

    // Called by Unity when the script is initialized
    void Start()
    {
        for (int x = 0; x < _rows; x++)
        {
            for (int y = 0; y < _cols; y++)
            {
                Instantiate(_tile, new Vector3(x, y, 0), Quaternion.identity, transform);
            }
        }
    }
    #endregion
}
