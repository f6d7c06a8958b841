using System;
using C1.DataEngine.Metadata;
using System.Reflection;
using SmartAssembly.Attributes;
#if !SSE
#endif

namespace C1.DataEngine
{
    [DoNotObfuscateType]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    internal class Copy : UnaryOperation
    {
        public Copy(ColumnImpl column, string resultColumn) : base(column, resultColumn)
        {
            _name = "Copy";
        }

        public Copy():base()
        {
            _name = "Copy";
        }

        internal override void process()
        {
            if (_columns.Length > 0 && _columns[0] is StringColumn)
                throw new NotSupportedException("StringColumn is not supported");

            base.process();
        }

        unsafe internal override void Op(long* values, long* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(long* values, int* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(long* values, short* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(long* values, sbyte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(long* values, byte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(long* values, char* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(long* values, double* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(long* values, float* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(long* values, decimal* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(int* values, long* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(int* values, int* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(int* values, short* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(int* values, sbyte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(int* values, byte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(int* values, char* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(int* values, double* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(int* values, float* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(int* values, decimal* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(short* values, long* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(short* values, int* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(short* values, short* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(short* values, sbyte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(short* values, byte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(short* values, char* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(short* values, double* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(short* values, float* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(short* values, decimal* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(sbyte* values, long* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(sbyte* values, int* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(sbyte* values, short* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(sbyte* values, sbyte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(sbyte* values, byte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(sbyte* values, char* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(sbyte* values, double* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(sbyte* values, float* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(sbyte* values, decimal* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(byte* values, long* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(byte* values, int* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(byte* values, short* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(byte* values, sbyte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(byte* values, byte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(byte* values, char* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(byte* values, double* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(byte* values, float* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(byte* values, decimal* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(char* values, long* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(char* values, int* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(char* values, short* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(char* values, sbyte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(char* values, byte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(char* values, char* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(char* values, double* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(char* values, float* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(char* values, decimal* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(double* values, long* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(double* values, int* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(double* values, short* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(double* values, sbyte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(double* values, byte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(double* values, char* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(double* values, double* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(double* values, float* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(double* values, decimal* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(float* values, long* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(float* values, int* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(float* values, short* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(float* values, sbyte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(float* values, byte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(float* values, char* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(float* values, double* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(float* values, float* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(float* values, decimal* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(decimal* values, long* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(decimal* values, int* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(decimal* values, short* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(decimal* values, sbyte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(decimal* values, byte* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(decimal* values, char* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(decimal* values, double* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(decimal* values, float* res, long count) { Utils.Copy(values, res, count); }
        unsafe internal override void Op(decimal* values, decimal* res, long count) { Utils.Copy(values, res, count); }
    }
}
