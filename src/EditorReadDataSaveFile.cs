/*
 * Exports a scene layout as JSON text on Start. It writes a count, the names of the quan objects
 * found, and, for each object, its world position plus every child's position and any BoxCollider
 * size, all as strings. The text is logged and saved under Application.dataPath.
 */
using UnityEngine;
using System.Text;
using System.IO;

public class EditorReadDataSaveFile : MonoBehaviour {	
	public int needFindCount = 1;
	public string dataFileName = "a.json"; 
	
	void Start () {	
		ReadGameData();
	}
	
	/// <summary>
	/// Objects are looked up by the name "quan1".."quanN", so scene objects must be named that way.
	/// A missing one is skipped.
	/// </summary>
	void ReadGameData()  
	{  
           StringBuilder s=new StringBuilder ();
		   s.Append("{\n");
		   // This count is needFindCount, not the number of objects actually found.
		   s.AppendFormat("\"group1_count\":\"{0}\"",needFindCount.ToString());
		   s.Append(",\n");
		   s.Append("\"group1\":\n[\n");
		   // lastFound is the highest existing index, which tells the separator logic which object
		   // comes last; with N=5 and quan5 missing, lastFound=4, so no comma follows quan4.
		   int lastFound=needFindCount;
		   while(lastFound>0 && !GameObject.Find("quan"+lastFound.ToString()))lastFound--;
		   for(int i=1;i<=needFindCount;i++)
		   {
				GameObject quan=GameObject.Find("quan"+i.ToString());
			if(quan)
			{
				Transform partsObj = quan.transform;		
				s.AppendFormat("\"quan{0}\"",i.ToString());	
				
				if(i!=lastFound)s.Append(",\n");//not last element
			}
		   }
			
		   s.Append("\n],\n");   
		   s.Append("\"parts1\":\n{\n");
		   for(int i=1;i<=needFindCount;i++)
		   {
				GameObject quan=GameObject.Find("quan"+i.ToString());
			if(quan)
			{
				Transform partsObj = quan.transform;
				s.AppendFormat("\"quan{0}\"",i.ToString());
				
				s.Append(":{\n");
				
				s.Append("\"Pos\": [");
				s.AppendFormat("\"{0}\",",quan.transform.position.x.ToString());
                s.AppendFormat("\"{0}\",",quan.transform.position.y.ToString());
                s.AppendFormat("\"{0}\"]",quan.transform.position.z.ToString());
				// The comma after Pos is written only when child entries follow.
				s.Append(quan.transform.childCount>0 ? ",\n" : "\n");
				for(int j=0;j<quan.transform.childCount;j++)
				{	GameObject child = quan.transform.GetChild(j).gameObject;
					s.AppendFormat("\"{0}\": [",child.name);	
					s.AppendFormat("\"{0}\",",child.transform.position.x.ToString());
                    s.AppendFormat("\"{0}\",",child.transform.position.y.ToString());
                    s.AppendFormat("\"{0}\"]",child.transform.position.z.ToString());
                    BoxCollider boxCollider=child.GetComponent<BoxCollider>();
                    if(boxCollider)
                    {
                        s.AppendFormat(",\n\"Box_{0}\": [",child.name);	
                        s.AppendFormat("\"{0}\",",boxCollider.size.x.ToString());
                        s.AppendFormat("\"{0}\",",boxCollider.size.y.ToString());
                        s.AppendFormat("\"{0}\"]",boxCollider.size.z.ToString());	
                    }
                    // A comma is added only between children; the Box entry writes its own comma
                    // after the position entry on the same child.
                    if(j != quan.transform.childCount-1)s.Append(",");
                    
                    s.Append("\n");				
				}
				s.Append("}");
				// This uses the same lastFound rule, so the last object found in parts1 gets no
				// trailing comma.
				if(i!=lastFound)s.Append(",");//not last element
				s.Append("\n");
			}
		   }
           // The first brace closes parts1 and the next line closes the root object.
           s.Append("}\n");
		   s.Append("\n}\n");
		   Debug.Log(s.ToString ());
		   // ".json" is appended to dataFileName, so the default "a.json" is saved as a.json.json.
		   if(dataFileName!=string.Empty)
			 SaveFile(Application.dataPath+"/GameApp/CreateNetDataConfigs/"+dataFileName+".json",s.ToString());
		   else
			 Debug.Log(":_( error: the Data File Name is empty !!!!");		 
	}    
   void SaveFile(string Path,string information)  
	{  
		//USE I/O  
		FileStream fs=new FileStream(""+Path, FileMode.Create);  
		StreamWriter sw=new StreamWriter(fs);  
		sw.Write(information);  
		sw.Close();  
		sw.Dispose();  
	}  
}
