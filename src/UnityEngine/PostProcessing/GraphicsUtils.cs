namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        /// <summary>
        /// Destroys at the end of the frame while playing; in the editor, at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                if (Application.isPlaying)
                    Object.Destroy(obj);
                else
                    Object.DestroyImmediate(obj);
            }
        }
    }
}
