using UnityEngine;

/// <summary>
/// 	Represent a Gauge.
/// </summary>
public class Gauge : MonoBehaviour {

	#region Fields

	/// <summary>
	/// The init value.
	/// </summary>
	public float initValue;
	
	/// <summary>
	/// The max value.
	/// </summary>
	public float maxValue;

	/// <summary>
	/// The current value.
	/// </summary>
	private float currentValue;

	/// <summary>
	/// The width of the max.
	/// </summary>
	public float maxWidth;

	/// <summary>
	/// The width of the init.
	/// </summary>
	private float initWidth;

	/// <summary>
	/// The width of the incrementation.
	/// </summary>
	private float incrementationWidth;

	/// <summary>
	/// The visual.
	/// </summary>
	private exSpriteBorder gauge;
	#endregion

	#region MonoBehaviour

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake() {

		this.gauge = base.GetComponent<exSpriteBorder>();
		this.initWidth = this.gauge.width;

		this.incrementationWidth = this.maxWidth / (this.maxValue - this.initValue);

		// Forcing value to avoid errors.
		this.currentValue = this.initValue;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start() {
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update() {
	}

	#endregion


	/// <summary>
	/// Gets the text right position.
	/// </summary>
	/// <returns>The text right position.</returns>
	public Vector3 getTextRightPosition() {

		return new Vector3(base.transform.position.x + this.gauge.width / 2.0f,
		                   base.transform.position.y,
		                   base.transform.position.z - 1.0f);
	}

	/// <summary>
	/// Sets the max value.
	/// </summary>
	/// <param name="pMaxValue">P max value.</param>
	public void setMaxValue(float pMaxValue) {
		
		this.maxValue = pMaxValue;
		
		this.incrementationWidth = this.maxWidth / (this.maxValue - this.initValue);
		
	}

	/// <summary>
	/// Adds the value.
	/// </summary>
	/// <param name="pValue">P value.</param>
	public void addValue(float pValue) {
		
		setValue(this.currentValue + pValue);
		
	}
	
	/// <summary>
	/// Sets the value.
	/// </summary>
	/// <param name="pValue">P value.</param>
	public void setValue(float pValue) {

		this.currentValue = pValue;

		if(this.currentValue > maxValue)
			this.currentValue = maxValue;
		
		setSize(this.incrementationWidth * (this.currentValue - this.initValue));
		
	}

	/// <summary>
	/// Sets the size.
	/// </summary>
	/// <param name="pSize">P size.</param>
	public void setSize(float pSize) {
		
		this.gauge.width = pSize;
		
		if (this.gauge.width < this.initWidth)
			this.gauge.width = initWidth;
		
		if (this.gauge.width > this.maxWidth)
			this.gauge.width = maxWidth;
		
	}

	/// <summary>
	/// Determines whether this instance is full.
	/// </summary>
	/// <returns><c>true</c> if this instance is full; otherwise, <c>false</c>.</returns>
	public bool isFull() {
		
		return (this.gauge.width == this.maxWidth);
		
	}
}
