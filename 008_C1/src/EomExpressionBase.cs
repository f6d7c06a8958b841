/*
 * Wraps one expression builder, made once by the subclass factory, and exposes its element list,
 * its operand tree and a free-form label; Reset clears both the builder state and the label.
 */
using C1.C1DataExtender;

internal abstract class EomExpressionBase : EomBase
{
	internal EomExpressionBase()
	{
		// The override runs before any derived constructor body, so CreateContext must not rely on
		// state set there.
		this.m_context = this.CreateContext();
	}

	protected abstract ExpressionBuilder CreateContext();

	public C1.C1DataExtender.EomElementCollection GetElements()
	{
		return this.GetContext().ElementList2;
	}

	public C1.C1DataExtender.EomOperandElement GetOperand()
	{
		return this.GetContext().OperandTree2;
	}

	public string GetLabel()
	{
		return this.m_label;
	}

	public void SetLabel(string value)
	{
		this.m_label = value;
	}

	public bool HasElements
	{
		get
		{
			return (this.GetElements() != null) && (this.GetElements().Count > 0);
		}
	}

	public virtual void Reset()
	{
		this.GetContext().ClearState();
		this.SetLabel(null);
	}

	internal ExpressionBuilder GetContext()
	{
		return this.m_context;
	}

	private readonly ExpressionBuilder m_context;

	private string m_label;
}
