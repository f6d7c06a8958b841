using System;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Node which contains <see cref="RenderObjectList"/>.
	/// </summary>
	internal interface IRenderObjectContainer
	{
		/// <summary>
		/// Gets render object (contains itself).
		/// </summary>
		RenderObject RenderObject
		{
			// The container exposes its own render object besides the children it holds.
			get;
		}

		/// <summary>
		/// Gets number of child <see cref="RenderObject"/>.
		/// </summary>
		int RenderObjectCount
		{
			get;
		}

		/// <summary>
		/// Gets child <see cref="RenderObject"/> at specified index.
		/// </summary>
		RenderObject this[int index]
		{
			get;
		}

		/// <summary>
		/// Gets index of child <see cref="RenderObject"/>.
		/// </summary>
		/// <param name="ro"><see cref="RenderObject"/></param>
		/// <returns>Index of child <see cref="RenderObject"/>.</returns>
		int IndexOfRenderObject(RenderObject ro);

		// for internal usage only
		void CheckRenderObjectName(RenderObject ro, string newName);
	}
}
