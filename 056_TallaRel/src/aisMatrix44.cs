using System;
using System.Linq;

namespace TallaRel
{
    public class aisMatrix44
    {
        public float[] m = new float[16];
        /* Set the value of the matrix identity. */
        public aisMatrix44 identify()
        {
            int i;
            for (i = 0; i < 4; ++i)
            {
                m[i * 4 + 0] = 0f;
                m[i * 4 + 1] = 0f;
                m[i * 4 + 2] = 0f;
                m[i * 4 + 3] = 0f;
            }
            m[0] = m[5] = m[10] = m[15] = 1f;
            return this;
        }

        /* Set  value  for  quadrature  matrix.  The  matrix  values  stored  in  array
        'm' follow (using 1-based index):
        m1  m5  m9   m13
        m2  m6  m10  m14
        m3  m7  m11  m15
        m4  m8  m12  m16
        That  is,  the  values  are  stored  in  column-major  order.*/

        public aisMatrix44 orthoProjection(float width, float height, float znear, float zfar)
        {
            m[0] = 2f / width;
            m[1] = 0f;
            m[2] = 0f;
            m[3] = -0f;

            m[4] = 0f;
            m[5] = 2f / height;
            m[6] = 0f;
            m[7] = -0f;

            m[8] = 0f;
            m[9] = 0f;
            m[10] = -2f / (zfar - znear);
            m[11] = 0f;

            m[12] = 0f;
            m[13] = 0f;
            m[14] = -znear / (zfar - znear);
            m[15] = 1f;
            return this;
        }


        /*  Set  the  value  for  perspective  matrix.  Parameter  'fov'  specifies  the
        field  of  view  of  the  viewing  frustum,  in  degree;  'aspect'  specifies
        the  aspect  ratio  of  viewing  frustum,  its  value  is  typically  set  to
        "window  width/window  height";  'znear'  and  'zfar'  specify  the  distance
        from  the  viewer  to  the  near  clipping  plane  (always  positive)  and
        the  far  clipping  plane  (always  positive)  respectively.*/

        public aisMatrix44 fovProjection(float fov, float aspect, float znear, float zfar)
        {
            float k = (float)(1.0 / Math.Tan(fov * Math.PI / 360.0));

            m[0] = k / aspect;
            m[1] = 0f;
            m[2] = 0f;
            m[3] = 0f;


            m[4] = 0f;
            m[5] = k;
            m[6] = 0f;
            m[7] = 0f;


            m[8] = 0f;
            m[9] = 0f;
            m[10] = (zfar + znear) / (znear - zfar);
            m[14] = (2.0f * zfar * znear) / (znear - zfar);

            m[12] = 0f;
            m[13] = 0f;
            m[11] = -1.0f;
            m[15] = 0f;

            return this;
        }
    }
}
