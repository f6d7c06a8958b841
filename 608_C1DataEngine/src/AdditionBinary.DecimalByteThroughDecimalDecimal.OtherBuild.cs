/*
 * Adds a decimal column to a byte, char, double, float or decimal column element by element and
 * writes each sum into a result array of a chosen numeric type, with one override per type
 * pairing. Each override has two paths. When akj is set, each row is checked against the null
 * sentinels from f[0] and f[1], and a match writes the result sentinel from g. Otherwise the sums
 * are written directly. Both loops re-read akk before each row and stop once it is set.
 */
namespace C1.DataEngine{
/// <summary>
/// Reads akj, akk, f and g but never assigns them. The operand type decides where precision is
/// lost: byte and char operands truncate the decimal, while double and float operands round it.
/// </summary>
internal class AdditionBinary:BinaryArrayOperation{
/// <summary>
/// Each sum casts the decimal to byte first. This drops the fraction and throws OverflowException
/// when the truncated value is outside 0 to 255. The two bytes then add as int and are narrowed to
/// char, so 3.7m plus 250 gives (char)253. On the null path, a row matching either input sentinel
/// gets g's char sentinel. A column whose AllowNull is false is never compared, so its zero
/// placeholder cannot mark a row as null.
/// </summary>
internal override void Apply(decimal[] col1Native,byte[] col2Native,char[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;byte valueToCompare=flag2?f[1].NullValue.e:(byte)0;char num=g.NullValue.f;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(char)((byte)col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(char)((byte)col1Native[index]+col2Native[index]);}}
/// <summary>
/// Uses the same byte truncation, so the decimal's fraction never reaches the double result: 2.9m
/// plus 1 gives 3.0, not 3.9. The sentinels are read once before the loop.
/// </summary>
internal override void Apply(decimal[] col1Native,byte[] col2Native,double[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;byte valueToCompare=flag2?f[1].NullValue.e:(byte)0;double num=g.NullValue.g;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(byte)col1Native[index]+col2Native[index];}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(byte)col1Native[index]+col2Native[index];}}
/// <summary>
/// The byte sum is an int of at most 510, which float holds exactly, so the only loss is the
/// truncated fraction. The count must not exceed the length of any of the three arrays; a count of
/// zero or less writes nothing.
/// </summary>
internal override void Apply(decimal[] col1Native,byte[] col2Native,float[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;byte valueToCompare=flag2?f[1].NullValue.e:(byte)0;float num=g.NullValue.h;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(byte)col1Native[index]+col2Native[index];}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(byte)col1Native[index]+col2Native[index];}}
/// <summary>
/// The result is decimal, but the addition happens in int after the byte cast, so 10.25m plus 5
/// yields 15m. Rows not reached because akk was set keep whatever resNative already held.
/// </summary>
internal override void Apply(decimal[] col1Native,byte[] col2Native,decimal[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;byte valueToCompare=flag2?f[1].NullValue.e:(byte)0;decimal num=g.NullValue.i;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(decimal)((byte)col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(decimal)((byte)col1Native[index]+col2Native[index]);}}
/// <summary>
/// Char variants cast the decimal to char, truncating toward zero and throwing OverflowException
/// outside 0 to 65535. The sum is then computed as int and widened, so 65.9m plus 'A' (65) gives
/// 130.
/// </summary>
internal override void Apply(decimal[] col1Native,char[] col2Native,long[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;char valueToCompare=flag2?f[1].NullValue.f:(char)0;long num=g.NullValue.a;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(char)col1Native[index]+col2Native[index];}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(char)col1Native[index]+col2Native[index];}}
/// <summary>
/// The int sum of two chars is at most 131070, so it is stored without narrowing.
/// </summary>
internal override void Apply(decimal[] col1Native,char[] col2Native,int[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;char valueToCompare=flag2?f[1].NullValue.f:(char)0;int num=g.NullValue.b;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(char)col1Native[index]+col2Native[index];}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(char)col1Native[index]+col2Native[index];}}
/// <summary>
/// The int sum is narrowed to short. In an unchecked context only the low 16 bits survive, so
/// 40000m plus char 0 becomes -25536.
/// </summary>
internal override void Apply(decimal[] col1Native,char[] col2Native,short[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;char valueToCompare=flag2?f[1].NullValue.f:(char)0;short num=g.NullValue.c;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(short)((char)col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(short)((char)col1Native[index]+col2Native[index]);}}
/// <summary>
/// Narrowing to sbyte keeps only sums from -128 to 127 intact. In an unchecked context, 100m plus
/// char 50 gives 150, which wraps to -106.
/// </summary>
internal override void Apply(decimal[] col1Native,char[] col2Native,sbyte[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;char valueToCompare=flag2?f[1].NullValue.f:(char)0;sbyte num=g.NullValue.d;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(sbyte)((char)col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(sbyte)((char)col1Native[index]+col2Native[index]);}}
/// <summary>
/// Narrowing to byte: 200m plus char 100 gives 300, which stores 44 in an unchecked context.
/// </summary>
internal override void Apply(decimal[] col1Native,char[] col2Native,byte[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;char valueToCompare=flag2?f[1].NullValue.f:(char)0;byte num=g.NullValue.e;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(byte)((char)col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(byte)((char)col1Native[index]+col2Native[index]);}}
/// <summary>
/// The int sum can exceed 65535 and is cut back to char by the outer cast. The sentinel written for
/// null rows comes from g, independent of the input sentinels.
/// </summary>
internal override void Apply(decimal[] col1Native,char[] col2Native,char[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;char valueToCompare=flag2?f[1].NullValue.f:(char)0;char num=g.NullValue.f;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(char)((char)col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(char)((char)col1Native[index]+col2Native[index]);}}
/// <summary>
/// Stores the integer char sum as double, so the fraction is dropped: 7.5m plus char 2 gives 9.0.
/// </summary>
internal override void Apply(decimal[] col1Native,char[] col2Native,double[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;char valueToCompare=flag2?f[1].NullValue.f:(char)0;double num=g.NullValue.g;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(char)col1Native[index]+col2Native[index];}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(char)col1Native[index]+col2Native[index];}}
/// <summary>
/// Works like the double variant but stores float; every possible char sum fits exactly in a float.
/// </summary>
internal override void Apply(decimal[] col1Native,char[] col2Native,float[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;char valueToCompare=flag2?f[1].NullValue.f:(char)0;float num=g.NullValue.h;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(char)col1Native[index]+col2Native[index];}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(char)col1Native[index]+col2Native[index];}}
/// <summary>
/// The fraction is truncated before adding, then the int sum converts back to decimal exactly.
/// </summary>
internal override void Apply(decimal[] col1Native,char[] col2Native,decimal[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;char valueToCompare=flag2?f[1].NullValue.f:(char)0;decimal num=g.NullValue.i;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(decimal)((char)col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(decimal)((char)col1Native[index]+col2Native[index]);}}
/// <summary>
/// Double variants convert the decimal to double instead of truncating it, so fractions take part
/// in the sum before the final cast truncates toward zero: 1.6m plus 1.6 gives 3.2, stored as 3.
/// The f[1] sentinel test is exact double equality.
/// </summary>
internal override void Apply(decimal[] col1Native,double[] col2Native,long[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;double valueToCompare=flag2?f[1].NullValue.g:0.0;long num=g.NullValue.a;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(long)((double)col1Native[index]+(double)col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(long)((double)col1Native[index]+(double)col2Native[index]);}}
/// <summary>
/// The double sum is truncated to int. A sum beyond int range, or a NaN or infinity from
/// col2Native, gives a value the language leaves unspecified in an unchecked context.
/// </summary>
internal override void Apply(decimal[] col1Native,double[] col2Native,int[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;double valueToCompare=flag2?f[1].NullValue.g:0.0;int num=g.NullValue.b;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(int)((double)col1Native[index]+(double)col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(int)((double)col1Native[index]+(double)col2Native[index]);}}
/// <summary>
/// The double sum is truncated toward zero, so -2.7m plus 0.5 gives -2.2, stored as -2.
/// </summary>
internal override void Apply(decimal[] col1Native,double[] col2Native,short[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;double valueToCompare=flag2?f[1].NullValue.g:0.0;short num=g.NullValue.c;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(short)((double)col1Native[index]+(double)col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(short)((double)col1Native[index]+(double)col2Native[index]);}}
/// <summary>
/// The double sum is cast to sbyte. Only sums within -128 to 127 keep a defined value in an
/// unchecked context.
/// </summary>
internal override void Apply(decimal[] col1Native,double[] col2Native,sbyte[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;double valueToCompare=flag2?f[1].NullValue.g:0.0;sbyte num=g.NullValue.d;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(sbyte)((double)col1Native[index]+(double)col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(sbyte)((double)col1Native[index]+(double)col2Native[index]);}}
/// <summary>
/// The double sum is cast to byte; a small negative sum such as -0.4 truncates to 0.
/// </summary>
internal override void Apply(decimal[] col1Native,double[] col2Native,byte[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;double valueToCompare=flag2?f[1].NullValue.g:0.0;byte num=g.NullValue.e;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(byte)((double)col1Native[index]+(double)col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(byte)((double)col1Native[index]+(double)col2Native[index]);}}
/// <summary>
/// The double sum is cast to char, so 64.9m plus 0.2 gives 65.1, stored as 'A'.
/// </summary>
internal override void Apply(decimal[] col1Native,double[] col2Native,char[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;double valueToCompare=flag2?f[1].NullValue.g:0.0;char num=g.NullValue.f;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(char)((double)col1Native[index]+(double)col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(char)((double)col1Native[index]+(double)col2Native[index]);}}
/// <summary>
/// This double variant has no final cast. The decimal is converted to double, which can round
/// digits beyond double precision, and the sum is stored as is.
/// </summary>
internal override void Apply(decimal[] col1Native,double[] col2Native,double[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;double valueToCompare=flag2?f[1].NullValue.g:0.0;double num=g.NullValue.g;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(double)col1Native[index]+col2Native[index];}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(double)col1Native[index]+col2Native[index];}}
/// <summary>
/// The sum is formed in double and rounded once to float, rather than rounding each operand to
/// float first.
/// </summary>
internal override void Apply(decimal[] col1Native,double[] col2Native,float[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;double valueToCompare=flag2?f[1].NullValue.g:0.0;float num=g.NullValue.h;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(float)((double)col1Native[index]+(double)col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(float)((double)col1Native[index]+(double)col2Native[index]);}}
/// <summary>
/// The result passes through double, so it carries only double precision. A NaN or infinite
/// col2Native value, or a sum beyond decimal range, makes the final conversion throw
/// OverflowException; rows written before the throw keep their values.
/// </summary>
internal override void ComputeDecimalDoubleToDecimal(decimal[] col1Native,double[] col2Native,decimal[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;double valueToCompare=flag2?f[1].NullValue.g:0.0;decimal num=g.NullValue.i;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(decimal)((double)col1Native[index]+(double)col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(decimal)((double)col1Native[index]+(double)col2Native[index]);}}
/// <summary>
/// Float variants convert the decimal to float, so sums keep about seven significant digits:
/// 16777217m plus 0 gives 16777216 before the cast to long.
/// </summary>
internal override void ComputeDecimalFloatToLong(decimal[] col1Native,float[] col2Native,long[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;float valueToCompare=flag2?f[1].NullValue.h:0.0f;long num=g.NullValue.a;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(long)((float)col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(long)((float)col1Native[index]+col2Native[index]);}}
/// <summary>
/// The float sum is truncated toward zero, so 2.5m plus 0.75f stores 3.
/// </summary>
internal override void ComputeDecimalFloatToInt(decimal[] col1Native,float[] col2Native,int[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;float valueToCompare=flag2?f[1].NullValue.h:0.0f;int num=g.NullValue.b;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(int)((float)col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(int)((float)col1Native[index]+col2Native[index]);}}
/// <summary>
/// The float sum is truncated to short; out-of-range sums have no defined result in an unchecked
/// context.
/// </summary>
internal override void ComputeDecimalFloatToShort(decimal[] col1Native,float[] col2Native,short[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;float valueToCompare=flag2?f[1].NullValue.h:0.0f;short num=g.NullValue.c;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(short)((float)col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(short)((float)col1Native[index]+col2Native[index]);}}
/// <summary>
/// The null test compares the original decimal, not its float form, against f[0]'s sentinel before
/// the float sum is narrowed to sbyte.
/// </summary>
internal override void ComputeDecimalFloatToSByte(decimal[] col1Native,float[] col2Native,sbyte[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;float valueToCompare=flag2?f[1].NullValue.h:0.0f;sbyte num=g.NullValue.d;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(sbyte)((float)col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(sbyte)((float)col1Native[index]+col2Native[index]);}}
/// <summary>
/// The float sum is truncated to byte: 255.9m plus 0f stores 255.
/// </summary>
internal override void ComputeDecimalFloatToByte(decimal[] col1Native,float[] col2Native,byte[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;float valueToCompare=flag2?f[1].NullValue.h:0.0f;byte num=g.NullValue.e;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(byte)((float)col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(byte)((float)col1Native[index]+col2Native[index]);}}
/// <summary>
/// The float sum is cast to char; null rows receive g's char sentinel.
/// </summary>
internal override void ComputeDecimalFloatToChar(decimal[] col1Native,float[] col2Native,char[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;float valueToCompare=flag2?f[1].NullValue.h:0.0f;char num=g.NullValue.f;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(char)((float)col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(char)((float)col1Native[index]+col2Native[index]);}}
/// <summary>
/// The sum is computed in float and only then widened, so the double result keeps float precision:
/// 0.1m plus 0.2f yields the float sum's value, not exactly 0.3.
/// </summary>
internal override void ComputeDecimalFloatToDouble(decimal[] col1Native,float[] col2Native,double[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;float valueToCompare=flag2?f[1].NullValue.h:0.0f;double num=g.NullValue.g;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(float)col1Native[index]+col2Native[index];}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(float)col1Native[index]+col2Native[index];}}
/// <summary>
/// The float sum is stored directly; the outer cast leaves the value unchanged.
/// </summary>
internal override void ComputeDecimalFloatToFloat(decimal[] col1Native,float[] col2Native,float[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;float valueToCompare=flag2?f[1].NullValue.h:0.0f;float num=g.NullValue.h;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(float)((float)col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(float)((float)col1Native[index]+col2Native[index]);}}
/// <summary>
/// Converting the float sum to decimal throws OverflowException for NaN, infinity or magnitudes
/// beyond decimal range.
/// </summary>
internal override void ComputeDecimalFloatToDecimal(decimal[] col1Native,float[] col2Native,decimal[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;float valueToCompare=flag2?f[1].NullValue.h:0.0f;decimal num=g.NullValue.i;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(decimal)((float)col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(decimal)((float)col1Native[index]+col2Native[index]);}}
/// <summary>
/// Here the addition stays in decimal arithmetic, so no precision is lost before the cast: 2.6m
/// plus 1.7m gives 4.3m, stored as 4. Decimal addition throws OverflowException past decimal's
/// range, and the cast throws when the truncated sum falls outside long's range.
/// </summary>
internal override void ComputeDecimalDecimalToLong(decimal[] col1Native,decimal[] col2Native,long[] resNative,int count){if(akj){var flag1=f[0].AllowNull;var flag2=f[1].AllowNull;decimal acc=flag1?f[0].NullValue.i:decimal.Zero;decimal valueToCompare=flag2?f[1].NullValue.i:decimal.Zero;long num=g.NullValue.a;for(var index=0;index<count&&!akk;++index){if(flag1&&acc==col1Native[index]||flag2&&valueToCompare==col2Native[index])
resNative[index]=num;else
resNative[index]=(long)(col1Native[index]+col2Native[index]);}}else{for(var index=0; index<count&&!akk;++index)
resNative[index]=(long)(col1Native[index]+col2Native[index]);}}
}}
