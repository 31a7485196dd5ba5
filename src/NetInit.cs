/*
 * Switches the net's material between two shaders found by name. ElasticOn passes an amount and a
 * world point and selects the extruding shader, while ElasticOff, also run in Awake, selects the
 * stopped one.
 */
using UnityEngine;

public class NetInit : MonoBehaviour {
	
	public Shader shader1;
	public Shader shader2;
	
	private void Awake() {
		shader1 = Shader.Find("Example/Normal Extrusion");
        shader2 = Shader.Find("Example/Normal Extrusion Stop");
        
        ElasticOff();
   	}
   	
   	public void ElasticOn(float _amount, Vector3 _point) {
   		this.renderer.material.SetFloat  ("_Amount", _amount);
   		this.renderer.material.SetVector ("_Point", new Vector4(_point.x, _point.y, _point.z, 1.0f));
   		this.renderer.material.shader = shader1;
   	}
   	
   	public void ElasticOff() {
   		this.renderer.material.shader = shader2;
   	}
    
}
