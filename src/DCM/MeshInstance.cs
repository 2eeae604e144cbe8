/*
 * Holds a mesh, the index of one of its submeshes and a transform matrix as one value, with each
 * serialized private field behind a plain get/set property.
 */
using UnityEngine;

namespace DCM {
    /// <summary>
    /// Being a struct, an assignment copies all three fields, so setting a property on a copy read
    /// from a list or array leaves the stored element unchanged.
    /// </summary>
    public struct MeshInstance {
        [SerializeField] private Mesh _mesh;
        [SerializeField] private int _subMeshIndex;
        [SerializeField] private Matrix4x4 _transform;

        public Mesh mesh {
            get { return _mesh; }
            set { _mesh = value; }
        }

        public int subMeshIndex {
            get { return _subMeshIndex; }
            set { _subMeshIndex = value; }
        }

        public Matrix4x4 transform {
            get { return _transform; }
            set { _transform = value; }
        }
    }
}
