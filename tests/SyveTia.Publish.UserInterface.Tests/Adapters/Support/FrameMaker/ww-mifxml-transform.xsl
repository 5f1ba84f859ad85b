<?xml version="1.0" encoding="UTF-8"?>
<!--
  ww-mifxml-transform.xsl: a FrameMaker document as MifXml (the MIF read by MifXmlDocument and
  prepared by WifDocumentAdapter) to WIF, the document form the engine's stages read.
  WIF: wwdoc:Document / wwdoc:Styles (paragraph formats, character formats, table formats) and
  wwdoc:Content: the paragraphs of the tagged text flows (wwdoc:Paragraph with wwdoc:TextRun /
  wwdoc:Text), the tables anchored in them (wwdoc:Table with rows and cells, after the paragraph)
  and anchored frames
  (wwdoc:Frame with its 'document' facet), and footnotes (wwdoc:Note). The Conditions, Link and
  IndexMarker elements that WifDocumentAdapter adds are copied into the WIF namespace.
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:wwdoc="urn:SyveTia-Document-Schema"
                xmlns:wwmif="urn:SyveTia-MifXml-Schema"
                exclude-result-prefixes="wwmif">

 <xsl:output method="xml" encoding="UTF-8" indent="no" />

 <xsl:key name="wwmif-table-by-id" match="/wwmif:MifXml/wwmif:Tbls/wwmif:Tbl" use="wwmif:TblID/@value" />
 <xsl:key name="wwmif-frame-by-id" match="/wwmif:MifXml/wwmif:AFrames/wwmif:Frame" use="wwmif:ID/@value" />
 <xsl:key name="wwmif-note-by-id" match="//wwmif:Notes/wwmif:FNote" use="wwmif:ID/@value" />

 <xsl:variable name="GlobalDocumentPath" select="/wwmif:MifXml/wwmif:OriginalFile/@value" />

 <!-- The body flows are the tagged ones; a document without tagged flows uses all of them. -->
 <xsl:variable name="GlobalTaggedFlows" select="/wwmif:MifXml/wwmif:TextFlow[string-length(wwmif:TFTag/@value) &gt; 0]" />

 <xsl:template match="/">
  <wwdoc:Document path="{$GlobalDocumentPath}">
   <wwdoc:Styles>
    <wwdoc:ParagraphStyles>
     <xsl:for-each select="/wwmif:MifXml/wwmif:PgfCatalog/wwmif:Pgf[string-length(wwmif:PgfTag/@value) &gt; 0]">
      <wwdoc:ParagraphStyle name="{wwmif:PgfTag/@value}">
       <xsl:call-template name="wwdoc-style-block">
        <xsl:with-param name="ParamParagraph" select="." />
        <xsl:with-param name="ParamFont" select="wwmif:PgfFont" />
       </xsl:call-template>
      </wwdoc:ParagraphStyle>
     </xsl:for-each>
    </wwdoc:ParagraphStyles>
    <wwdoc:CharacterStyles>
     <xsl:for-each select="/wwmif:MifXml/wwmif:FontCatalog/wwmif:Font[string-length(wwmif:FTag/@value) &gt; 0]">
      <wwdoc:CharacterStyle name="{wwmif:FTag/@value}">
       <xsl:call-template name="wwdoc-style-block">
        <xsl:with-param name="ParamFont" select="." />
       </xsl:call-template>
      </wwdoc:CharacterStyle>
     </xsl:for-each>
    </wwdoc:CharacterStyles>
    <wwdoc:TableStyles>
     <xsl:for-each select="/wwmif:MifXml/wwmif:TblCatalog/wwmif:TblFormat[string-length(wwmif:TblTag/@value) &gt; 0]">
      <wwdoc:TableStyle name="{wwmif:TblTag/@value}">
       <wwdoc:Style />
      </wwdoc:TableStyle>
     </xsl:for-each>
    </wwdoc:TableStyles>
   </wwdoc:Styles>
   <wwdoc:Content>
    <xsl:choose>
     <xsl:when test="$GlobalTaggedFlows">
      <xsl:apply-templates select="$GlobalTaggedFlows/wwmif:Para" />
     </xsl:when>
     <xsl:otherwise>
      <xsl:apply-templates select="/wwmif:MifXml/wwmif:TextFlow/wwmif:Para" />
     </xsl:otherwise>
    </xsl:choose>
   </wwdoc:Content>
  </wwdoc:Document>
 </xsl:template>

 <!-- Formatting as name/value attributes: alignment, font family, size, weight, angle, colour. -->
 <xsl:template name="wwdoc-style-block">
  <xsl:param name="ParamParagraph" select="/.." />
  <xsl:param name="ParamFont" select="/.." />
  <wwdoc:Style>
   <xsl:choose>
    <xsl:when test="$ParamParagraph/wwmif:PgfAlignment/@value = 'Center'">
     <wwdoc:Attribute name="text-align" value="center" />
    </xsl:when>
    <xsl:when test="$ParamParagraph/wwmif:PgfAlignment/@value = 'Right'">
     <wwdoc:Attribute name="text-align" value="right" />
    </xsl:when>
    <xsl:when test="$ParamParagraph/wwmif:PgfAlignment/@value = 'LeftRight'">
     <wwdoc:Attribute name="text-align" value="justify" />
    </xsl:when>
   </xsl:choose>
   <xsl:if test="string-length($ParamFont/wwmif:FFamily/@value) &gt; 0">
    <wwdoc:Attribute name="font-family" value="{$ParamFont/wwmif:FFamily/@value}" />
   </xsl:if>
   <xsl:if test="string-length($ParamFont/wwmif:FSize/@value) &gt; 0">
    <wwdoc:Attribute name="font-size" value="{$ParamFont/wwmif:FSize/@value}pt" />
   </xsl:if>
   <xsl:if test="$ParamFont/wwmif:FWeight/@value = 'Bold'">
    <wwdoc:Attribute name="font-weight" value="bold" />
   </xsl:if>
   <xsl:if test="$ParamFont/wwmif:FAngle/@value = 'Italic' or $ParamFont/wwmif:FAngle/@value = 'Oblique'">
    <wwdoc:Attribute name="font-style" value="italic" />
   </xsl:if>
   <xsl:if test="string-length($ParamFont/wwmif:FUnderlining/@value) &gt; 0 and $ParamFont/wwmif:FUnderlining/@value != 'FNoUnderlining'">
    <wwdoc:Attribute name="text-decoration" value="underline" />
   </xsl:if>
   <xsl:if test="$ParamFont/wwmif:FStrike/@value = 'Yes'">
    <wwdoc:Attribute name="text-decoration" value="line-through" />
   </xsl:if>
   <xsl:if test="$ParamFont/wwmif:FPosition/@value = 'FSuperscript'">
    <wwdoc:Attribute name="vertical-align" value="super" />
   </xsl:if>
   <xsl:if test="$ParamFont/wwmif:FPosition/@value = 'FSubscript'">
    <wwdoc:Attribute name="vertical-align" value="sub" />
   </xsl:if>
   <xsl:if test="string-length($ParamFont/wwmif:FColor/@value) &gt; 0">
    <xsl:variable name="VarColor" select="/wwmif:MifXml/wwmif:ColorCatalog/wwmif:Color[wwmif:ColorTag/@value = $ParamFont/wwmif:FColor/@value]/wwmif:ColorRgb/@value" />
    <xsl:if test="$VarColor">
     <wwdoc:Attribute name="color" value="{$VarColor}" />
    </xsl:if>
   </xsl:if>
  </wwdoc:Style>
 </xsl:template>

 <!-- Paragraphs -->
 <xsl:template match="wwmif:Para">
  <wwdoc:Paragraph stylename="{wwmif:PgfTag/@value}">
   <xsl:attribute name="id">
    <xsl:choose>
     <xsl:when test="string-length(wwmif:Unique/@value) &gt; 0"><xsl:value-of select="wwmif:Unique/@value" /></xsl:when>
     <xsl:otherwise><xsl:value-of select="generate-id()" /></xsl:otherwise>
    </xsl:choose>
   </xsl:attribute>
   <xsl:call-template name="wwdoc-style-block">
    <xsl:with-param name="ParamParagraph" select="." />
    <xsl:with-param name="ParamFont" select="wwmif:PgfFont" />
   </xsl:call-template>
   <xsl:apply-templates select="wwmif:Conditions" mode="wwdoc-copy" />
   <xsl:if test="string-length(wwmif:PgfNumString/@value) &gt; 0">
    <wwdoc:Number value="{wwmif:PgfNumString/@value}" />
   </xsl:if>
   <xsl:apply-templates select="wwmif:ParaLine/wwmif:TextRun" />
  </wwdoc:Paragraph>
  <!-- Tables anchored in the paragraph follow it. -->
  <xsl:apply-templates select="wwmif:ParaLine/wwmif:TextRun/wwmif:ATbl" />
 </xsl:template>

 <xsl:template match="wwmif:TextRun">
  <wwdoc:TextRun>
   <xsl:if test="string-length(@stylename) &gt; 0">
    <xsl:attribute name="stylename"><xsl:value-of select="@stylename" /></xsl:attribute>
   </xsl:if>
   <xsl:call-template name="wwdoc-style-block">
    <xsl:with-param name="ParamFont" select="wwmif:Font" />
   </xsl:call-template>
   <xsl:apply-templates select="wwmif:Conditions | wwmif:Link | wwmif:IndexMarker" mode="wwdoc-copy" />
   <xsl:apply-templates select="wwmif:String | wwmif:Text | wwmif:Char | wwmif:AFrame | wwmif:FNote" />
  </wwdoc:TextRun>
 </xsl:template>

 <xsl:template match="wwmif:String | wwmif:Text">
  <wwdoc:Text value="{@value}" />
 </xsl:template>

 <xsl:template match="wwmif:Char">
  <xsl:choose>
   <xsl:when test="@value = 'Tab'">
    <wwdoc:Text value="&#9;" />
   </xsl:when>
   <xsl:when test="@value = 'HardSpace'">
    <wwdoc:Text value="&#160;" />
   </xsl:when>
   <xsl:when test="@value = 'HardHyphen'">
    <wwdoc:Text value="&#8209;" />
   </xsl:when>
   <xsl:when test="@value = 'EmDash'">
    <wwdoc:Text value="&#8212;" />
   </xsl:when>
   <xsl:when test="@value = 'EnDash'">
    <wwdoc:Text value="&#8211;" />
   </xsl:when>
   <xsl:when test="@value = 'HardReturn'">
    <wwdoc:LineBreak />
   </xsl:when>
  </xsl:choose>
 </xsl:template>

 <!-- Footnotes: the note's paragraphs, in place of the reference. -->
 <xsl:template match="wwmif:FNote">
  <xsl:for-each select="key('wwmif-note-by-id', @value)[1]">
   <wwdoc:Note type="footnote" id="footnote-{wwmif:ID/@value}">
    <xsl:apply-templates select="wwmif:Para" />
   </wwdoc:Note>
  </xsl:for-each>
 </xsl:template>

 <!-- Anchored frames: a frame whose 'document' facet tells the adapter how to produce the image
      again (the document and the frame's unique id). -->
 <xsl:template match="wwmif:AFrame">
  <xsl:for-each select="key('wwmif-frame-by-id', @value)[1]">
   <wwdoc:Frame id="{wwmif:Unique/@value}">
    <xsl:if test="@width">
     <xsl:attribute name="width"><xsl:value-of select="@width" />pt</xsl:attribute>
     <xsl:attribute name="height"><xsl:value-of select="@height" />pt</xsl:attribute>
    </xsl:if>
    <wwdoc:Facets>
     <wwdoc:Facet type="document">
      <wwdoc:Attribute name="path" value="{$GlobalDocumentPath}" />
      <wwdoc:Attribute name="id" value="{wwmif:Unique/@value}" />
     </wwdoc:Facet>
    </wwdoc:Facets>
   </wwdoc:Frame>
  </xsl:for-each>
 </xsl:template>

 <!-- Tables -->
 <xsl:template match="wwmif:ATbl">
  <xsl:for-each select="key('wwmif-table-by-id', @value)[1]">
   <wwdoc:Table id="table-{wwmif:TblID/@value}" rows="{count(*/wwmif:Row)}" columns="{wwmif:TblNumColumns/@value}">
    <xsl:if test="string-length(wwmif:TblTag/@value) &gt; 0">
     <xsl:attribute name="stylename"><xsl:value-of select="wwmif:TblTag/@value" /></xsl:attribute>
    </xsl:if>
    <xsl:if test="wwmif:TblH/wwmif:Row">
     <wwdoc:TableHead>
      <xsl:apply-templates select="wwmif:TblH/wwmif:Row" />
     </wwdoc:TableHead>
    </xsl:if>
    <wwdoc:TableBody>
     <xsl:apply-templates select="wwmif:TblBody/wwmif:Row" />
    </wwdoc:TableBody>
    <xsl:if test="wwmif:TblF/wwmif:Row">
     <wwdoc:TableFoot>
      <xsl:apply-templates select="wwmif:TblF/wwmif:Row" />
     </wwdoc:TableFoot>
    </xsl:if>
   </wwdoc:Table>
  </xsl:for-each>
 </xsl:template>

 <xsl:template match="wwmif:Row">
  <wwdoc:TableRow>
   <xsl:apply-templates select="wwmif:Cell" />
  </wwdoc:TableRow>
 </xsl:template>

 <xsl:template match="wwmif:Cell">
  <wwdoc:TableCell>
   <xsl:if test="@column">
    <xsl:attribute name="column"><xsl:value-of select="@column" /></xsl:attribute>
   </xsl:if>
   <xsl:if test="wwmif:CellColumns/@value &gt; 1">
    <xsl:attribute name="columnspan"><xsl:value-of select="wwmif:CellColumns/@value" /></xsl:attribute>
   </xsl:if>
   <xsl:if test="wwmif:CellRows/@value &gt; 1">
    <xsl:attribute name="rowspan"><xsl:value-of select="wwmif:CellRows/@value" /></xsl:attribute>
   </xsl:if>
   <xsl:if test="string-length(wwmif:CellRgb/@value) &gt; 0 and wwmif:CellRgb/@value != 'none'">
    <wwdoc:Style>
     <wwdoc:Attribute name="background-color" value="{wwmif:CellRgb/@value}" />
    </wwdoc:Style>
   </xsl:if>
   <xsl:apply-templates select="wwmif:CellContent/wwmif:Para" />
  </wwdoc:TableCell>
 </xsl:template>

 <!-- Elements that are already WIF, moved into the WIF namespace. -->
 <xsl:template match="*" mode="wwdoc-copy">
  <xsl:element name="wwdoc:{local-name()}" namespace="urn:SyveTia-Document-Schema">
   <xsl:copy-of select="@*" />
   <xsl:apply-templates select="*" mode="wwdoc-copy" />
  </xsl:element>
 </xsl:template>

</xsl:stylesheet>
